namespace sXL.SelectCN
{
    public class ClassSelectMeans
    {
        private string path = null;

        /// <summary>
        /// 用户辞库 的 各行: english, tag, chinese
        /// </summary>
        private System.Collections.ArrayList rows = new System.Collections.ArrayList();

        /// <summary>
        /// 按 句中 该词 的 词性 选择 词义 (NN 也用于 NNS), 没有则 null
        /// 用户辞库 UTF-8, 每行 english&lt;TAB&gt;tag&lt;TAB&gt;chinese, 每个路径只读一次
        /// </summary>
        public string[] GetCnMeanS(string en, string tagged, string path)
        {
            if (path == null) { return null; }
            if (path != this.path)
            {
                rows.Clear();
                foreach (string line in System.IO.File.ReadAllLines(path))
                {
                    string[] sk = line.Split('\t');
                    if (sk.Length >= 3) { rows.Add(sk); }
                }
                this.path = path;
            }

            // 句中 该词 的 词性
            string tag = null;
            foreach (string tok in tagged.Split(' '))
            {
                int k = tok.LastIndexOf('/');
                if (tag == null && k > 0 && string.Compare(tok.Substring(0, k), en, true) == 0)
                {
                    tag = tok.Substring(k + 1);
                }
            }
            if (tag == null) { return null; }

            System.Collections.ArrayList means = new System.Collections.ArrayList();
            foreach (string[] sk in rows)
            {
                if (string.Compare(sk[0], en, true) == 0 && tag.StartsWith(sk[1]))
                {
                    means.Add(sk[2]);
                }
            }
            if (means.Count == 0) { return null; }
            return (string[])means.ToArray(typeof(string));
        }
    }
}
