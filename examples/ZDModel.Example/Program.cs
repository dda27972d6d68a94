/*
 * Uses the ZDModel view models the way a client window would and prints the results. It reads each
 * search tab's captions in three languages and its visibility from field attributes, filters three
 * sample contracts by typed text, prints whether checking a child tab checks its parent, and
 * prints the property names TradeOrder raises when two of its settings change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZDModel;
using ZDUtility.Attributes;

// Uses the view models as a window of the client would, and prints what it got.
class Program
{
    static void Main()
    {
        Console.WriteLine("Search tabs (CN / EN / TC, shown):");
        foreach (SearchTabType tab in Enum.GetValues(typeof(SearchTabType)))
        {
            FieldInfo field = typeof(SearchTabType).GetField(tab.ToString());
            // ToDictionary throws if one member has two captions for the same language, and the
            // indexing below throws if one of the three languages is missing.
            var captions = field.GetCustomAttributes<LanguageAttribute>().ToDictionary(a => a.Language, a => a.Text);
            // GetCustomAttribute returns null when the attribute is absent, so every tab member
            // must carry ShowHide or this line throws.
            bool shown = field.GetCustomAttribute<ShowHideAttribute>().IsShow;
            Console.WriteLine("  {0,-10} {1} / {2} / {3}, {4}", tab,
                captions[(int)LanType.CN], captions[(int)LanType.EN], captions[(int)LanType.TC], shown);
        }

        var contracts = new List<SearchContractModel>
        {
            new SearchContractModel { Code = "CL", Spell = "yy", Name = "Crude Oil", Exchange = "NYMEX", TabType = SearchTabType.Futures },
            new SearchContractModel { Code = "GC", Spell = "hj", Name = "Gold", Exchange = "COMEX", TabType = SearchTabType.Futures },
            new SearchContractModel { Code = "700", Spell = "tx", Name = "Tencent", Exchange = "HKEX", TabType = SearchTabType.Stock },
        };
        foreach (string typed in new[] { "gold", "NY", "hkex" })
        {
            // Matching is a case-insensitive substring search in each contract's Filter text; when
            // nothing matches, an empty list is printed after the colon.
            var found = contracts.Where(c => c.Filter.IndexOf(typed, StringComparison.OrdinalIgnoreCase) >= 0).Select(c => c.Code);
            Console.WriteLine("Typed \"{0}\": {1}", typed, string.Join(", ", found));
        }

        var parent = new TabItemModel { Key = "Futures" };
        var child = new TabItemModel { Key = "CL", Parent = parent };
        child.IsChecked = true;
        Console.WriteLine("Child checked, parent checked: {0}", parent.IsChecked);

        var order = new TradeOrder();
        // Printing each raised property name shows which of the two assignments below send change
        // notifications.
        order.PropertyChanged += (s, e) => Console.WriteLine("TradeOrder changed: {0}", e.PropertyName);
        order.EModeType = ModeType.CTwoKey;
        order.ETradeType = TradeSourceType.Stock;
    }
}
