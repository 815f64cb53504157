// 替身 (stand-in): WordNet.Net (Wnlib) 没有可用的包; 这里只保存 WordNet 数据路径。
namespace Wnlib
{
    public class WNCommon
    {
        public static string path = null;

        public static void Setpath(string p)
        {
            path = p;
        }
    }
}
