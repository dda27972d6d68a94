namespace WpfPicture.KLine
{
    // Named by "using static" in Args.cs and KLine.Text.cs; nothing is taken from them.
    public static class KLineChart { }

    public static class Tools { }
}
