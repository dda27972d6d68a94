/*
 * Tests the model types by reading the language and show/hide attributes on the SearchTabType enum
 * through reflection, checking the search filter string built from contract fields, checking that
 * a tab item's check state carries to its parent, and checking property change notifications. Each
 * test works on fresh objects and shares no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;
using ZDModel;
using ZDUtility.Attributes;

namespace ZDModel.Tests
{
    public class ZDModelTests
    {
        [Fact]
        public void Each_search_tab_has_a_caption_per_language_and_a_show_flag()
        {
            // Enum members are static fields, so their attributes are read from the FieldInfo.
            FieldInfo option = typeof(SearchTabType).GetField("Option");
            var captions = option.GetCustomAttributes<LanguageAttribute>().ToDictionary(a => a.Language, a => a.Text);
            Assert.Equal("期权", captions[(int)LanType.CN]);
            Assert.Equal("Option", captions[(int)LanType.EN]);
            Assert.Equal("期權", captions[(int)LanType.TC]);
            Assert.True(option.GetCustomAttribute<ShowHideAttribute>().IsShow);
            // Every member must carry exactly three captions, one each for CN, EN and TC.
            foreach (string member in Enum.GetNames(typeof(SearchTabType)))
                Assert.Equal(3, typeof(SearchTabType).GetField(member).GetCustomAttributes<LanguageAttribute>().Count());
        }

        [Fact]
        public void Filter_matches_text_in_any_field()
        {
            var oil = new SearchContractModel { Code = "CL", Spell = "yy", Name = "Oil", Exchange = "NYMEX" };
            // Filter joins Code, Spell, Name and Exchange in that order with no separator, and
            // unset fields add nothing, as the Name-only case shows.
            Assert.Equal("CLyyOilNYMEX", oil.Filter);
            Assert.Equal("Oil", new SearchContractModel { Name = "Oil" }.Filter);
        }

        [Fact]
        public void Checking_a_child_item_checks_its_parent()
        {
            var parent = new TabItemModel();
            var child = new TabItemModel { Parent = parent };
            // The parent follows the child both ways, true and then false.
            child.IsChecked = true;
            Assert.True(parent.IsChecked);
            child.IsChecked = false;
            Assert.False(parent.IsChecked);
        }

        /// <summary>
        /// Subclass that calls the protected NotifyPropertyChanged with no argument.
        /// </summary>
        class Named : AbstractBaseInfo
        {
            public void Touch() { NotifyPropertyChanged(); }
        }

        [Fact]
        public void Changes_are_notified_with_the_property_name()
        {
            var order = new TradeOrder();
            var names = new List<string>();
            order.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            order.EModeType = ModeType.LThreeKey;
            order.ETradeType = TradeSourceType.Options;
            // Names arrive in the order the setters ran.
            Assert.Equal(new[] { "EModeType", "ETradeType" }, names);

            // Without a name, the caller's member name is passed, as SearchModel's setters rely on.
            var named = new Named();
            string raised = null;
            named.PropertyChanged += (s, e) => raised = e.PropertyName;
            named.Touch();
            Assert.Equal("Touch", raised);
        }
    }
}
