/*
 * Holds one contract row for the search list: code, name, exchange, spell, the tab type it is
 * filed under, and any source object. Filter joins four of the fields into one string, so a single
 * text match can hit any of them. The Filter* properties each return one field on its own. None of
 * the setters raise PropertyChanged, so a bound view does not see later edits to this object.
 */
using ZDUtility.Attributes;

namespace ZDModel
{
    public class SearchContractModel : AbstractBaseInfo
    {
        /// <summary>
        /// Backing fields are read and written only through the properties below, with no change
        /// events.
        /// </summary>
        private string code;
        private string name;
        private string exchange;
        private string spell;
        private SearchTabType tabType;
        private object source;
        public string Code
        {
            get { return code; }
            set
            {
                code = value; 
            }
        }
        public string Name
        {
            get{return name;}
            set
            {
                name = value; 
            }
        }
        public string Exchange
        {
            get{return exchange;}
            set
            {
                exchange = value; 
            }
        }
        public string Filter
        {
            get
            {

                // Order is code, spell, name, exchange. C# string concatenation treats a null part
                // as empty, so Code "A1", Spell "ab", Name null and Exchange "X" give "A1abX".
                return Code+Spell+Name+Exchange;
            }
        }
        /// <summary>
        /// Read-only aliases that let a view bind each field under a Filter-prefixed name.
        /// </summary>
        public string FilterCode {
            get { return Code; }
        }
        public string FilterSpell {
            get { return Spell; }
        }
        public string FilterName
        {
            get { return Name; }
        }
        public string FilterExchange
        {
            get { return Exchange; }
        }
        /// <summary>
        /// Untyped slot for whatever object produced this row; nothing here reads it.
        /// </summary>
        public object Source
        {
            get { return source; }
            set { source = value; }
        }
        public SearchTabType TabType
        {
            get { return tabType; }
            set { tabType = value; }
        }
        public string Spell
        {
            get { return spell; }
            set {
                spell = value;
            }
        }
    }
}
