/*
 * Gives derived classes a Print that defaults to ToString, plus protected wrappers that pass
 * formatting, number, boolean and parsing work straight to Utils, so subclasses need not name
 * Utils.
 */
using Talritix.TagCommon;

namespace Talritix.NTag
{
    public class ExportBase
    {
        /// <summary>
        /// Because this default forwards to ToString, a subclass that overrides only ToString
        /// changes Print's output too.
        /// </summary>
        public virtual string Print()
        {
            return ToString();
        }

        protected string StringForm(string format, params object[] args)
        {
            return Utils.StringForm(format, args);
        }

        protected string StringFormInv(string format, params object[] args)
        {
            return Utils.StringFormInv(format, args);
        }

        /// <summary>
        /// The int, long and decimal overloads let the compiler choose by argument type, and each
        /// passes the value unchanged to Utils.NumStr.
        /// </summary>
        protected string NumStr(int number)
        {
            return Utils.NumStr(number);
        }

        protected string NumStr(long number)
        {
            return Utils.NumStr(number);
        }

        protected string NumStr(decimal number)
        {
            return Utils.NumStr(number);
        }

        protected string BoolStr(bool b)
        {
            return Utils.BoolStr(b);
        }

        /// <summary>
        /// Nothing here checks s, so the result on null or malformed input is whatever
        /// Utils.ParseInt gives.
        /// </summary>
        protected int ParseInt(string s)
        {
            return Utils.ParseInt(s);
        }

        protected decimal ParseDecimal(string s)
        {
            return Utils.ParseDecimal(s);
        }
    }
}
