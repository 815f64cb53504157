using System;
using System.IO;
using System.Net;
using Xunit;

public class ClassUserMTSTests
{
    /// <summary>
    /// Four levels up from the test output folder; the trailing slash matters because file names
    /// are appended directly.
    /// </summary>
    static string Data = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../data")) + "/";

    static XT.SUserMT.ClassUserMTS Resources(XT.SUserMT.ClassUserMTS mt, string db, bool re)
    {
        mt.InitData(Data, Data + "lexicon.txt", Data + "dict.txt", Data + "select.txt", db, re);
        return mt;
    }

    static XT.SUserMT.ClassUserMTS Loaded()
    {
        XT.SUserMT.ClassUserMTS mt = new XT.SUserMT.ClassUserMTS();
        mt.LoadmodelIt(Data + "models");
        return Resources(mt, "", false);
    }

    [Fact]
    public void TemplateFromFilesFillsSlots()
    {
        string[] r = Loaded().GetMTOne("I like apples.");
        Assert.Equal("我喜欢苹果。", r[0]);
        Assert.Equal("*/PRP like/VBP */NNS ./.", r[1]);
        Assert.Equal("<XLMT=0>喜欢<XLMT=1>。", r[2]);
        Assert.Equal("I/PRP like/VBP apples/NNS ./.", r[5]);

        // 词义为空, 词义含空格
        XT.SUserMT.ClassUserMTS mt = Loaded();
        // The temporary file is deleted right after InitData, so this relies on the dictionary
        // being read during InitData.
        string dict = Path.GetTempFileName();
        // "apple" has an empty meaning followed by a meaning with a space; only the second one may
        // appear in the output.
        File.WriteAllText(dict, "I\t我\napple\t\napple\tn. 苹果\n");
        mt.InitData(Data, Data + "lexicon.txt", dict, Data + "select.txt", "", false);
        File.Delete(dict);
        Assert.Equal("我喜欢n. 苹果。", mt.GetMTOne("I like apples.")[0]);
    }

    [Fact]
    public void OneTemplateByInit()
    {
        XT.SUserMT.ClassUserMTS mt = new XT.SUserMT.ClassUserMTS();
        mt.Init("*/PRP eat/VBP */NNS ./.", "<XLMT=0>吃<XLMT=1>。");
        Assert.Equal("我们吃香蕉。", Resources(mt, "", false).GetMTOne("We eat bananas.")[0]);
        // 两个词性相邻, 空的 *
        mt.Init("*/PRP like/VBP * ./.", "<XLMT=0>喜欢<XLMT=1>。");
        Assert.Equal("我喜欢。", mt.GetMTOne("I like.")[0]);
    }

    [Fact]
    public void SentenceThatIsAHeadword()
    {
        string[] r = Loaded().GetMTOne("How are you?");
        Assert.Equal("你好吗？", r[0]);
        Assert.Equal("语料", r[1]);
    }

    [Fact]
    public void NoTemplateGoesWordByWord()
    {
        string[] r = Loaded().GetMTOne("We read a book and apples.");
        Assert.Equal("我们读一本书和苹果", r[0]);
        Assert.Equal("", r[1]);
        Assert.Equal("书|书籍|book", r[9]);
        Assert.Equal("苹果|apples.", r[11]);
    }

    [Fact]
    public void NullAndBlankGiveFiveEmptyStrings()
    {
        XT.SUserMT.ClassUserMTS mt = Loaded();
        // Null and blank input give five elements, fewer than the twelve read for a normal
        // sentence.
        Assert.Equal(new[] { "", "", "", "", "" }, mt.GetMTOne(null));
        Assert.Equal(new[] { "", "", "", "", "" }, mt.GetMTOne(" \t\r\n "));
    }

    [Fact]
    public void TemplatesFromSqlServer()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
        System.Net.Sockets.TcpListener server = SqlServer.Program.Start(0, Data + "dblib.sql");
        try
        {
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            XT.SUserMT.ClassUserMTS mt = Resources(new XT.SUserMT.ClassUserMTS(),
                "Server=127.0.0.1," + port + ";User ID=mt;Password=mt;Encrypt=false", true);
            Assert.Equal(2, mt.modelIt.Count);
            string[] r = mt.GetMTOne("They eat apples.");
            Assert.Equal("他们吃苹果。", r[0]);
            Assert.Equal("We eat bananas.", r[3]);
            Assert.Equal("我们吃香蕉。", r[4]);
        }
        finally
        {
            // This runs even when an assertion fails, so the port is always released.
            server.Stop();
        }
    }

    [Fact]
    public void TaggerRules()
    {
        XL.OpenNLPX.ClassNLP nlp = new XL.OpenNLPX.ClassNLP();
        nlp.Init(Data + "lexicon.txt");
        Assert.Equal("The/DT cat/NN ,/, running/VBG quickly/RB ,/, jumped/VBD 42/CD Dogs/NNS ;/; Tom/NNP !/! ?/?",
            nlp.GetPOSTag("The cat, running quickly, jumped 42 Dogs ;Tom!?"));
    }

    [Fact]
    public void MeaningsSelectedByTag()
    {
        sXL.SelectCN.ClassSelectMeans sel = new sXL.SelectCN.ClassSelectMeans();
        string path = Data + "select.txt";
        Assert.Equal(new[] { "预订" }, sel.GetCnMeanS("book", "I/PRP book/VB a/DT room/NN", path));
        Assert.Equal(new[] { "书籍" }, sel.GetCnMeanS("book", "the/DT Book/NNS", path));
        Assert.Equal(new[] { "喜爱" }, sel.GetCnMeanS("like", "I/PRP like/VBP it/PRP", path));
        // Null is returned when the word is missing from the tags, its tag has no entry, or the
        // word has no entry.
        Assert.Null(sel.GetCnMeanS("book", "I/PRP read/VBP", path));
        Assert.Null(sel.GetCnMeanS("book", "I/PRP book/JJ", path));
        Assert.Null(sel.GetCnMeanS("room", "a/DT room/NN", path));
    }

    [Fact]
    public void SingularRules()
    {
        xl.sg.WordClearClass sg = new xl.sg.WordClearClass();
        // Quotes and the trailing period are stripped before singularizing.
        Assert.Equal("city", sg.wordsg("\"cities.\""));
        Assert.Equal("box", sg.wordsg("boxes"));
        Assert.Equal("church", sg.wordsg("churches"));
        Assert.Equal("glass", sg.wordsg("glasses"));
        Assert.Equal("glass", sg.wordsg("glass"));
        Assert.Equal("apple", sg.wordsg("apples"));
    }
}
