// Namespaces that the sources name in using directives and take nothing from.
namespace ZdTrade.TradeData { }
namespace BaseLib.Model { }
namespace WpfPicture.CommonFunction.Line { }
namespace BaseLib.ChartOperater { }
namespace Chart.PicClass { }
namespace WpfPicture.Help { }
