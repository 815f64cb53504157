namespace sXL.WordsClear
{
    public class ClassClearWS
    {
        /// <summary>
        /// 制表符 换行 变空格, 多个空格变一个, 去两端空格
        /// </summary>
        public string GetClearIt(string s)
        {
            s = s.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
            while (s.IndexOf("  ") >= 0)
            {
                s = s.Replace("  ", " ");
            }
            return s.Trim();
        }
    }
}
