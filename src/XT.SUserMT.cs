/*
 * Translates an English sentence into Chinese by matching it against a list of wildcard sentence
 * patterns with Chinese templates, and falls back to word-by-word dictionary lookup when no
 * pattern fits. Patterns are kept in the shared modelIt list, which is filled from a SQL table,
 * from tab-separated text files or with a single pair. After a database or file load, sortLenModel
 * orders the list so patterns with more '*' wildcards, and then longer English text, are tried
 * first. GetMTOne first tries the whole sentence as a dictionary entry, then POS-tags it, extracts
 * the text each wildcard covers and fills the template's slots with meanings from GetVNMeans.
 * GetVNMeans strips tags, gathers sense-selected meanings, tries a chain of spelling variants in
 * the dictionary and merges the results through Com2StrSaArrList.
 */
using System;
using System.Text;

namespace XT.SUserMT
{
    /// <summary>
    /// One translation pattern: en is the English pattern whose '*' marks slots, cn is the Chinese
    /// template whose &lt;XLMT=i&gt; markers receive the meaning of slot i, and en_s/cn_s are
    /// copied into slots 3 and 4 of the result.
    /// </summary>
    struct model_pair
    {
        public string en;
        public string cn;

        public string en_s;
        public string cn_s;

        /// <summary>
        /// InitData sets this to the '*' count; pairs from Init and LoadmodelIt keep 0, so only
        /// their English length orders them.
        /// </summary>
        public int stars;
        public model_pair(string e, string c, int x, string es, string cs)
        {
            this.en = e;
            this.cn = c;
            this.en_s = es;
            this.cn_s = cs;
            this.stars = x;
        }
    }

    public class ClassUserMTS
    {
        /// <summary>
        /// 翻译对的容器
        /// </summary>
        public System.Collections.ArrayList modelIt = new System.Collections.ArrayList();

        /// <summary>
        /// English-Chinese dictionary queried through GetOneWord for each variant tried in
        /// GetVNMeans.
        /// </summary>
        XL.cnDict.ClassDICT a_ECDict = new XL.cnDict.ClassDICT();
        /// <summary>
        /// POS tagger whose tagged sentence drives both pattern matching and the '/' count check.
        /// </summary>
        XL.OpenNLPX.ClassNLP a_nNlp = new XL.OpenNLPX.ClassNLP();

        xl.sg.WordClearClass a_sg = new xl.sg.WordClearClass();

        XL.WordNet.ClassWordNetCN a_WordNet = new XL.WordNet.ClassWordNetCN();

        sXL.WordsClear.ClassClearWS WordClear = new sXL.WordsClear.ClassClearWS();


        /// <summary>
        /// Sense selector that GetVNMeans asks for context-chosen meanings when a tagged sentence
        /// is supplied.
        /// </summary>
        sXL.SelectCN.ClassSelectMeans mySWN = new sXL.SelectCN.ClassSelectMeans();

        /// <summary>
        /// Set by InitData and passed to every sense-selection call; it stays null until InitData
        /// runs.
        /// </summary>
        private string selectCn_Path = null;


        /// <summary>
        /// Configures the dictionary database, tagger, WordNet path and sense-selection path on
        /// every call, then loads patterns from the SQL Server database named by the MDATABASE
        /// connection string; RE set to true forces a reload.
        /// </summary>
        public void InitData(string WordNet, string NLP, string CNDictDB, string SelectWN, string MDATABASE,bool RE)
        {


            XL.cnDict.MemDataBase.Init2(CNDictDB);
         

            a_nNlp.Init(NLP);
            Wnlib.WNCommon.Setpath(WordNet);
            this.selectCn_Path = SelectWN;

            if (RE)
            {
                modelIt.Clear();
            }
            // This early return keeps an existing list, whether from an earlier call, Init or
            // LoadmodelIt, but the setup steps above have already run again.
            if (modelIt.Count > 0)
            {
                return;
            }

            System.Data.SqlClient.SqlConnection myConn = new System.Data.SqlClient.SqlConnection(MDATABASE);

           
            myConn.Open();
            string strSQL = "SELECT m_s_en, m_s_cn,en,cn, isOK FROM dblib  WHERE (isOK = 2) AND (m_s_en <> '') AND (m_s_cn <> '')";
            System.Data.SqlClient.SqlCommand myCmd = new System.Data.SqlClient.SqlCommand(strSQL, myConn);

            //建立 command object

            myCmd.ExecuteNonQuery();
            //发送查询至数据库并且产生 dataReader object
            System.Data.SqlClient.SqlDataReader myReader = myCmd.ExecuteReader();
            while (myReader.Read())
            {
                string all_en = myReader["en"].ToString();
                string all_cn = myReader["cn"].ToString();

                string en_str = myReader["m_s_en"].ToString();
                string cn_str = myReader["m_s_cn"].ToString();
                // A row is kept only if its English pattern has at least one '*' and its template
                // is non-empty; "* is *" gives 2 stars.
                int num = this.GetNumIt(en_str, "*");
                if (num > 0 & cn_str.Length > 0)
                {
                    model_pair model = new model_pair(en_str, cn_str, num, all_en, all_cn);
                    modelIt.Add(model);
                }
            }
            myReader.Close();
            myConn.Close();

            // The loaded patterns are put in priority order.
            this.modelIt = sortLenModel(modelIt);


            System.Console.WriteLine(" S_MODEL : " + modelIt.Count.ToString());
        }

        /// <summary>
        /// Replaces all patterns with one pair that has zero stars and empty examples, so GetMTOne
        /// tries only that pattern before the word-by-word fallback.
        /// </summary>
        public void Init(string en, string cn)
        {
            modelIt.Clear();
            model_pair model = new model_pair(en, cn, 0, "", "");
             modelIt.Add(model);
        }

        /// <summary>
        /// 前五项为汉译，后 的  各项是  各词 的 单项 词义
        /// </summary>
        /// <param name="dat"></param>
        /// <returns></returns>
        public string[] GetMTOne(string dat)
        {
            #region

            // Null input, or input that cleaning empties, returns five empty strings instead of
            // the normal layout of six or more slots.
            if (dat == null)
            {
                string[] no = { "", "", "", "", "" };
                return no;
            }


            string en_str = "";
            string cn_str = "";
            string en_str_s = "";
            string cn_str_s = "";
            string xw_str = "";

            /// 清理字符串
            dat = WordClear.GetClearIt(dat);
            if (dat.Length == 0) { string[] no = { "", "", "", "", "" }; return no; }

            // 文本库 如果存在 则返回
     string[] SYS_Res = GetVNMeans(dat, "FT");
     // A whole-sentence dictionary hit in FT mode, with no sense selection, wins outright; a
     // result equal to the input is not taken as a translation.
     if (SYS_Res!=null && SYS_Res[0].Length>0 &  SYS_Res[0] != dat)
     {
         // The corpus result has exactly six slots: the translation, four copies of a fixed marker
         // string and an empty slot 5, with no per-word entries.
         string[] corpus = new string[6]; 
            corpus[0] = SYS_Res[0];
	         corpus[1] = "语料";
	         corpus[2] = "语料";
            corpus[3] = "语料"; 
            corpus[4] = "语料"; 
            corpus[5] =  ""; 

            return corpus;
     }

            /// 词性
     string xw = a_nNlp.GetPOSTag(dat);
     xw_str = xw;
     // Padding with spaces lets the anchors, which are padded the same way, match at the very
     // start and end of the tagged sentence.
     string datPOS = " " + xw.Trim() + " ";

     /// 中介变量
     int i1 = 0; int j1 = 0;
     int L1 = 0;
     System.Collections.ArrayList cen = new System.Collections.ArrayList();
     cen.Clear();

     string meanCn_str = "";
    
     System.Collections.ArrayList means_string = new System.Collections.ArrayList();
     System.Collections.ArrayList means_escape = new System.Collections.ArrayList();

     // Patterns are tried in list order, and the first whose anchors all match and whose '/' count
     // equals the sentence's is used.
     foreach (model_pair model in modelIt)
     {
         
         #region
         string datOne = " " + model.en + " ";
         
         // Splitting " a * d " gives the anchors " a " and " d "; the text between anchors i-1 and
         // i becomes slot i-1.
         string[] mm = datOne.Split('*');
         
         for (int i = 1; i < mm.Length; i++)
         {
             if (mm[i].Length > 0)
             {
                 i1 = datPOS.IndexOf(mm[i - 1]);
                 // A missing anchor abandons this pattern and jumps to the reset below.
                 if (i1 == -1) { goto Loop0; }
                 L1 = mm[i - 1].Length; ;


                 // Searching from one character before the end of the left anchor lets
                 // neighbouring anchors share a space: in " a b c d ", i1=0, L1=3, j1=6 and the
                 // slot is "b c"; in " a d ", j1=2 and Math.Max gives an empty slot.
                 j1 = datPOS.IndexOf(mm[i], i1 + L1 - 1);

                 if (j1 == -1) { goto Loop0; }
                 
                 
                 string tmpk = datPOS.Substring(i1 + L1, Math.Max(0, j1 - i1 - L1));

                 // Cutting datPOS at j1 makes the right anchor the next left anchor, so later
                 // anchors must match after it, in order.
                 datPOS = datPOS.Substring(j1, datPOS.Length - j1);
                 /// 存储 翻译词词组
                 if (tmpk != null)
                 {
                     cen.Add(tmpk);
                 }
                 else
                 {
                     cen.Add("");
                 }

             }
         }

         /// 词性 替代 句式结构 防止词性错误
         if (  this.GetNumIt(model.en, "/") == this.GetNumIt(xw, "/") )
         {
             means_string.Clear();
             means_escape.Clear();

             string meanCn = model.cn;
             for (int i = 0; i < cen.Count; i++)
             {
                 // Each slot is looked up with the whole tagged sentence as context, and its first
                 // meaning fills <XLMT=i>; all meanings and the slot text are kept for result
                 // slots 6 onward.
                 string[] sta = this.GetVNMeans(cen[i].ToString(), xw);
                 means_string.Add(sta);
                 means_escape.Add(cen[i].ToString());
                 meanCn = meanCn.Replace("<XLMT=" + i.ToString() + ">", sta[0] );


                 // meanCn_str is set only inside this loop, so a matched pattern with no slots
                 // leaves it empty: the fallback below still runs, but the pattern's fields stay
                 // filled.
                 meanCn_str = meanCn;
             }



             en_str = model.en;
             cn_str = model.cn;
             en_str_s = model.en_s;
             cn_str_s = model.cn_s;
              break;
         }
         // The per-pattern state is reset so that the next pattern starts again from the full
         // tagged sentence.
         Loop0: ;
         i1 = 0; j1 = 0;
         L1 = 0;
         cen.Clear();
         datPOS = " " + xw.Trim() + " ";
         #endregion
     }


        string[] result = null;
        // Fallback when no pattern gave a translation: each space-separated word of the cleaned
        // sentence loses any tag, is looked up with the tagged sentence as context, and the first
        // meanings are joined with no separator.
        if (meanCn_str.Length == 0)
        {
            #region

                string[] ab = dat.Split(' ');
                string meanCn = "";
                means_string.Clear();
                means_escape.Clear();

                foreach (string aa in ab)
                {
                    string Tag = ClearPOS(aa);
                    string[] sta = this.GetVNMeans(Tag, xw);

                    means_string.Add(sta);
                    means_escape.Add(Tag);

                meanCn = meanCn + sta[0];

                }
                meanCn_str = meanCn;
       #endregion
        }


                // Result layout: slot 0 holds the translation; slots 1-4 hold the matched
                // pattern's en, cn, en_s and cn_s, which are empty when none matched; slot 5 holds
                // the tagged sentence; then comes one slot per captured segment or word.
                result = new string[(means_string.Count + 6)];

                result[0] = meanCn_str;
                result[1] = en_str;
                result[2] = cn_str;
                result[3] = en_str_s;
                result[4] = cn_str_s;
                result[5] = xw_str;

                for (int i = 6; i < (means_string.Count + 6); i++)
                {
                    int j = i - 6;
                    string[] ef = (string[])(means_string[j]);


                    foreach (string tt in ef)
                    {
                        // Slots start as null, and concatenation treats null as empty, so meanings
                        // {"A","B"} for the source "x" give "A|B|x".
                        result[i] = result[i] + tt + "|";
                    }
                    result[i] = result[i] + ((string)(means_escape[j]));
                }


                return result;

            #endregion
        }

        /// <summary>
        /// 每个词 或词组 有多个翻译统一进行词性选择  。  
        /// 字典库 没有 该词 的 词性 标识 则 返回 原词
        /// 返回 正常的翻译 原始单词 
        /// 如果词性标识 为FT 则正常返回 不判词性
        /// </summary>
        /// <param name="en"></param>
        /// <param name="juzi"></param>
        /// <returns></returns>
        private string[] GetVNMeans(string en, string juzi)
        {
            #region 每个词的翻译算法
         
            //过滤的词 只保留词性 
            string[] rv = new string[1]; 
            // juzi is the tagged sentence used as context; when it is empty or "FT", sense
            // selection is skipped and only the dictionary is used.
            en = en.Trim();

            #region
            // Only a '/' after the first character counts as a tag; with several tokens, any token
            // without a tag is dropped, so "big/JJ dog/NN" becomes "big dog".
            if (en.IndexOf('/') > 0)
            {
                if (en.IndexOf(' ') > 0)
                {
                    #region 含有空格剔除后面的词性
                    string hssk1 = "";
                    string[] qstr1 = en.Split(' ');
                    foreach (string ss in qstr1)
                    {
                        if (ss.IndexOf('/') > 0)
                        {
                            string[] q2 = ss.Split('/');
                            hssk1 = hssk1 + q2[0] + " ";
                        }
                    }
                    en = (hssk1.Trim());
                    #endregion
                }
                else if (en.IndexOf('/') > 0)
                {
                    #region 直接剔除后面的词性
                    string[] q2 = en.Split('/');
                    en = (q2[0]).Trim();
                    #endregion
                }
            }
            #endregion

            string[] means = rv;

            #region 获得一个词 所有的  本来词的词的词义
            string word = null;

            System.Collections.ArrayList csw = new System.Collections.ArrayList();
            #endregion

            #region  进行词性选择 用户辞库要 剔除 词性要求  process by user dict 

            System.Collections.ArrayList hh = new System.Collections.ArrayList();

                // Distinct non-empty sense-selected meanings are collected in hh and appended
                // after the dictionary meanings at the end.
                if (juzi.Length == 0 | juzi == "FT")
                {
                    word = "";
                }
                else
                {
                    string[] kop = mySWN.GetCnMeanS(en, juzi, this.selectCn_Path);
                    if(kop!=null )
                    {
                        foreach(string xxx in kop)
                        {
                            if( xxx.Length>0 & !hh.Contains(xxx))
                            {
                                hh.Add(xxx);
                            }
                        }
                        word = null;
                    }
                    else 
                    {
                        word = null;
                    }
                }

            if (word == null) { word = ""; }
            else if (word.Length > 0)
            {
                return rv;
            }

            #region  正常查询

                // Lookup order: the word as given, upper case, lower case, the wordsg forms of
                // those three, first letter capitalized, articles removed, and finally "to"
                // removed; the first variant the dictionary knows stops the chain.
                if (word.Length == 0)
                {
                    #region 词 形式 变化
                    string ejuju = en; 
                    csw = a_ECDict.GetOneWord(ejuju);


                    if (csw == null)
                    {
                        csw = a_ECDict.GetOneWord(ejuju.ToUpper() );
                    }

                    if (csw == null)
                    {
                        csw = a_ECDict.GetOneWord(ejuju.ToLower());
                    }

                    if (csw == null)
                    {
                        csw = a_ECDict.GetOneWord(a_sg.wordsg(ejuju));
                    }

                    if (csw == null)
                    {
                        csw = a_ECDict.GetOneWord(a_sg.wordsg(ejuju.ToUpper()));
                    }

                    if (csw == null)
                    {
                        csw = a_ECDict.GetOneWord(a_sg.wordsg(ejuju.ToLower()));
                    }

                    if (csw == null && ejuju.Length >= 2)
                    {
                        string tmp = ejuju.ToLower();
                        // Only the first letter is capitalized, so "NEW york" is looked up as "New
                        // york".
                        tmp = tmp.Substring(0, 1).ToUpper() + tmp.Substring(1, tmp.Length - 1);
                        tmp = tmp.Trim();
                        csw = a_ECDict.GetOneWord(tmp);
                    }

                    if ( csw==null)
                    {
                        // Spaces around the lowercased text let an article match at either end, so
                        // "the apple" is looked up as "apple".
                        string ans = " " + ejuju.ToLower() + " ";
                        ans = ans.Replace(" a ", " ");
                        ans =ans.Replace(" an ", " ");
                        ans =ans.Replace(" the "," ");

                        ans = ans.Trim();

                        csw = a_ECDict.GetOneWord(ans);
                    }

                    if (csw == null)
                    {
                        string opx = " " + ejuju.ToLower() + " ";
                        opx  = opx.Replace(" to "," ");
                        
                        opx = opx.Trim();

                        csw = a_ECDict.GetOneWord(opx);
                    }


                    if (csw == null)
                    {
                        word = "";
                    }
                    else
                    {
                            // Slot 0 is filled after the loop with the last non-empty entry, empty
                            // entries are skipped, and the array is cut to k2x+1; the entries A, B
                            // and C give {C, A, B, C}.
                            string[] chai1 = new string[csw.Count+1];
                            int k2x = 0;
                            foreach(string ssx in csw )
                            {
                                if (ssx.Length > 0)
                                {
                                    word = ssx.ToString();
                                    k2x++;
                                    chai1[k2x] = ssx.ToString();
                                }
                            }
                            Array.Resize(ref chai1, k2x + 1);

                          chai1[0] = word;

                          means = chai1;
                    }
                    #endregion por
                }

                // In FT mode an unknown word yields an empty first slot, which Com2StrSaArrList
                // returns unchanged; otherwise an unknown word becomes its own first meaning, so
                // it passes through into the sentence.
                if (( word == null & juzi == "FT"))
                {
                    means[0] = "";
                    return Com2StrSaArrList(means, hh); 
                }
                else if ((word == null & juzi != "FT") )
                {
                    #region 没有该词的词性 则返回原词
                    word = en;
                    means[0] = word;
                            return Com2StrSaArrList(means, hh);
                    #endregion
                }
                else if ((word.Length == 0 & juzi == "FT"))
                {
                    means[0] = "";
                    return Com2StrSaArrList(means, hh);
                }
                else if (((word.Length == 0) & (juzi != "FT")))
                {
                    #region 没有该词的词性 则返回原词
                        word = en;
                        means[0] = word;
                        return Com2StrSaArrList(means, hh);
                    #endregion
                }
		        
        
                else
                {
                    return Com2StrSaArrList(means, hh);
                }
  
  
            #endregion
            #endregion

            #endregion
        }

        /// <summary>
        /// 移除 有 词性划分的 文词 的词性
        /// </summary>
        /// <param name="en"></param>
        /// <returns></returns>
        private string ClearPOS(string en)
        {


                #region 过滤的词 只保留词性 
                // Removes tags the same way as the start of GetVNMeans; text with no '/' after its
                // first character is only trimmed.
                if (en.IndexOf(' ') > 0 && en.IndexOf('/') > 0)
                {
                    #region 含有空格剔除后面的词性
                    string hssk1 = "";
                    string[] qstr1 = en.Split(' ');
                    foreach (string ss in qstr1)
                    {
                        if (ss.IndexOf('/') > 0)
                        {
                            string[] q2 = ss.Split('/');
                            hssk1 = hssk1 + q2[0] + " ";
                        }
                    }
                    en = (hssk1.Trim());
                    #endregion
                }
                else if (en.IndexOf('/') > 0)
                {
                    #region 直接剔除后面的词性
                    string[] q2 = en.Split('/');
                    en = (q2[0]).Trim();
                    #endregion
                }
                #endregion

            return en.Trim();
        }

        private string[] Com2StrSaArrList(string[] xx, System.Collections.ArrayList yy)
        {
            // An empty first slot means no translation, and it is returned as it is.
            if (xx.Length >= 1 && xx[0].Length == 0)
            {
                return xx;
            }
            // Merges the dictionary meanings and then the sense-selected ones, in order, skipping
            // empties and repeats and stripping tags; {C, A, B, C} plus {D, A} gives {C, A, B, D}.
            System.Collections.ArrayList h = new System.Collections.ArrayList();
            foreach (string hh in xx)
            {
                if (hh.Length > 0 & !h.Contains(hh))
                {
                    h.Add(ClearPOS(hh));
                }
            }

            foreach (string yy1 in yy)
            {
                if (yy1.Length > 0 & !h.Contains(yy1))
                {
                    h.Add(ClearPOS(yy1));
                }
            }

            string[] retur = new string[h.Count];
            for (int i = 0; i < retur.Length; i++)
            {
                retur[i] = h[i].ToString();
            }
            return retur;
        }

        /// <summary>
        /// 模型匹配优先级 排序
        /// </summary>
        /// <param name="kiop"></param>
        /// <returns></returns>
        private System.Collections.ArrayList sortLenModel(System.Collections.ArrayList kiop)
        {
            // In-place sort: for each position i, any later pattern with more stars, or equal
            // stars and a longer English pattern, is swapped in; the (stars, length) pairs
            // (1,5),(2,3),(2,8) end as (2,8),(2,3),(1,5), and the same list instance is returned.
            if (kiop.Count == 0) { return kiop; }
            for (int i = 0; i < kiop.Count; i++)
            {
                model_pair model1 = (model_pair)kiop[i];
                for (int j = i; j < kiop.Count; j++)
                {
                    model_pair model2 = (model_pair)kiop[j];
                    if (model2.stars > model1.stars)
                    {
                        kiop[i] = model2;
                        kiop[j] = model1;
                        model1 = model2;
                    }
                    else if (model2.stars == model1.stars & model2.en.Length > model1.en.Length)
                    {
                        kiop[i] = model2;
                        kiop[j] = model1;
                        model1 = model2;

                    }
                }
            }
            return kiop;
        }



        private int GetNumIt(string datOne, string charIt)
        {
            // Counts a one-character string by length difference: "a*b*c" gives 5 - 3 = 2; a
            // longer charIt would give the count times its length.
            return datOne.Length - datOne.Replace(charIt, "").Length;
        }



      
        public void LoadmodelIt(string path)
        {
           

            // Replaces all patterns with those read from every .txt file directly in the given
            // directory.
            modelIt.Clear();

           

            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(path);
            foreach (System.IO.FileInfo txtFile in dir.GetFiles("*.txt"))
            {
                string str1 = txtFile.FullName;
                //获取文件路径   
                //给字符串信号初始赋值   
                System.IO.StreamReader sr = null;
                string mhstr = "";
                //声明变量
                try
                {
                    // Code-page encodings such as GB2312 must be registered through
                    // CodePagesEncodingProvider on .NET Core and later before GetEncoding can
                    // return them.
                    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                    sr = new System.IO.StreamReader(str1, System.Text.Encoding.GetEncoding("gb2312"));
                    while ((mhstr = sr.ReadLine()) != null)
                    {
                        // Only lines with a tab after the first character are used: the first two
                        // tab-separated fields become en and cn, stars stays 0, and en_s and cn_s
                        // stay null.
                        if (mhstr.Length > 0 && mhstr.IndexOf('\t') > 0)
                        {
                            string[] sk = mhstr.Split('\t');
                            string sj1 = sk[0];
                            string sj2 = sk[1];

                            model_pair model = new model_pair();
                            model.en = sj1;
                            model.cn = sj2;
                            // Contains on a boxed struct compares every field, so an identical
                            // en/cn pair found in several lines or files is added once.
                            if (!this.modelIt.Contains(model))
                            {
                                this.modelIt.Add(model);
                            }
                        }
                    }
                    sr.Close();
                }
                //关闭文件流
                catch (System.IO.IOException e)
                {
                    // An IOException is written to the console and the rest of that file is
                    // skipped, but the remaining files are still read.
                    System.Console.WriteLine(e.Message);
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
            }
            // Every loaded pattern has zero stars, so this orders them by English length, longest
            // first.
            this.modelIt = sortLenModel(modelIt);
        }
    }
}
