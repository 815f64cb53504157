namespace xl.sg
{
    public class WordClearClass
    {
        /// <summary>
        /// 去掉两端标点, 复数变单数
        /// </summary>
        public string wordsg(string word)
        {
            int a = 0, b = word.Length;
            while (a < b && char.IsPunctuation(word[a])) { a++; }
            while (b > a && char.IsPunctuation(word[b - 1])) { b--; }
            string w = word.Substring(a, b - a);

            if (w.EndsWith("ies"))
            {
                return w.Substring(0, w.Length - 3) + "y";
            }
            if (w.EndsWith("ches") || w.EndsWith("shes") || w.EndsWith("sses") || w.EndsWith("xes") || w.EndsWith("zes"))
            {
                return w.Substring(0, w.Length - 2);
            }
            if (w.EndsWith("s") && !w.EndsWith("ss"))
            {
                return w.Substring(0, w.Length - 1);
            }
            return w;
        }
    }
}
