namespace XL.cnDict
{
    /// <summary>
    /// 内存词库: 英汉词典, UTF-8, 每行 english&lt;TAB&gt;chinese, 一词多行即多义
    /// </summary>
    public class MemDataBase
    {
        internal static System.Collections.Hashtable dict = new System.Collections.Hashtable();

        public static void Init2(string path)
        {
            System.Collections.Hashtable d = new System.Collections.Hashtable();
            foreach (string line in System.IO.File.ReadAllLines(path))
            {
                int k = line.IndexOf('\t');
                if (k <= 0) { continue; }
                string en = line.Substring(0, k);
                if (!d.ContainsKey(en))
                {
                    d[en] = new System.Collections.ArrayList();
                }
                ((System.Collections.ArrayList)d[en]).Add(line.Substring(k + 1));
            }
            dict = d;
        }
    }

    public class ClassDICT
    {
        /// <summary>
        /// 该词 (区分大小写) 的所有词义, 没有则 null
        /// </summary>
        public System.Collections.ArrayList GetOneWord(string en)
        {
            return (System.Collections.ArrayList)MemDataBase.dict[en];
        }
    }
}
