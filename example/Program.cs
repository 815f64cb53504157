// 例子: 参数是模板文件夹或 SQL Server 连接串; 从标准输入逐句翻译, 在仓库根目录运行。
using System;
using System.IO;

class Program
{
    static void Main(string[] args)
    {
        bool folder = Directory.Exists(args[0]);
        XT.SUserMT.ClassUserMTS mt = new XT.SUserMT.ClassUserMTS();
        if (folder)
        {
            mt.LoadmodelIt(args[0]);
        }
        mt.InitData("data", "data/lexicon.txt", "data/dict.txt", "data/select.txt", args[0], !folder);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] res = mt.GetMTOne(line);
            Console.WriteLine(res[0]);
            for (int i = 1; i < res.Length; i++)
            {
                Console.WriteLine("  [" + i + "] " + res[i]);
            }
        }
    }
}
