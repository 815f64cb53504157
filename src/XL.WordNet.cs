namespace XL.WordNet
{
    /// <summary>
    /// WordNet 中文词义 (ClassUserMTS 只构造它)
    /// </summary>
    public class ClassWordNetCN
    {
    }
}
