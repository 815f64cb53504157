// 替身 (stand-in): 代替 OpenNLP 最大熵词性标注器 (没有可用的包), 用词表和词尾规则标注 Penn Treebank 词性。
namespace XL.OpenNLPX
{
    public class ClassNLP
    {
        private const string Punct = ".,!?;:";

        /// <summary>
        /// 词表: 每行 word&lt;TAB&gt;TAG
        /// </summary>
        private System.Collections.Hashtable lexicon = new System.Collections.Hashtable();

        public void Init(string path)
        {
            lexicon.Clear();
            foreach (string line in System.IO.File.ReadAllLines(path))
            {
                string[] sk = line.Split('\t');
                if (sk.Length >= 2 && !lexicon.ContainsKey(sk[0]))
                {
                    lexicon[sk[0]] = sk[1];
                }
            }
        }

        /// <summary>
        /// 返回 word/TAG word/TAG ... , 词首词尾的标点单独成词 (./.)
        /// </summary>
        public string GetPOSTag(string sentence)
        {
            string res = "";
            foreach (string w in sentence.Split(' '))
            {
                int a = 0, b = w.Length;
                while (a < b && Punct.IndexOf(w[a]) >= 0)
                {
                    res = res + w[a] + "/" + w[a] + " ";
                    a++;
                }
                string tail = "";
                while (b > a && Punct.IndexOf(w[b - 1]) >= 0)
                {
                    b--;
                    tail = w[b] + "/" + w[b] + " " + tail;
                }
                if (b > a)
                {
                    string word = w.Substring(a, b - a);
                    res = res + word + "/" + GetTag(word) + " ";
                }
                res = res + tail;
            }
            return res.Trim();
        }

        private string GetTag(string word)
        {
            if (lexicon.ContainsKey(word)) { return (string)lexicon[word]; }
            if (lexicon.ContainsKey(word.ToLower())) { return (string)lexicon[word.ToLower()]; }

            bool digits = true;
            foreach (char c in word)
            {
                if (!char.IsDigit(c)) { digits = false; }
            }
            if (digits) { return "CD"; }
            if (word.EndsWith("ing")) { return "VBG"; }
            if (word.EndsWith("ed")) { return "VBD"; }
            if (word.EndsWith("ly")) { return "RB"; }
            if (word.EndsWith("s")) { return "NNS"; }
            if (char.IsUpper(word[0])) { return "NNP"; }
            return "NN";
        }
    }
}
