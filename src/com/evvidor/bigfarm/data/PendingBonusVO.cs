/*
 * Parses one pending bonus from a pipe-separated string and exposes the parts read-only. The
 * string holds an id, a type, a sender, a time and a semicolon-separated bonus list.
 */
using System;

namespace com.evvidor.bigfarm.data
{
    public class PendingBonusVO
    {
        private string _id;

        private string _type;

        private string _from;

        private uint _time;

        private UnityEngine.Vector<PriceVO> _listOfBonuses;

        /// <summary>
        /// Expected shape: "id|type|from|time|item;qty;item;qty", with fields taken in that order.
        /// uint.Parse throws on a non-numeric time or quantity. Only the id and the quantities pass
        /// through fixString.
        /// </summary>
        public PendingBonusVO(string bonusString)
        {
            UnityEngine.Array _bonusParcedDataRow = UnityEngine.Array.Split(bonusString, "|", new object[0]);
            _id = fixString(_bonusParcedDataRow.shift().ToString());
            _type = _bonusParcedDataRow.shift() as string;
            _from = _bonusParcedDataRow.shift() as string;
            _time = uint.Parse(_bonusParcedDataRow.shift() as string);
            string bonusList = _bonusParcedDataRow.shift() as string;
            _bonusParcedDataRow = UnityEngine.Array.Split(bonusList, ";", new object[0]);
            _listOfBonuses = new UnityEngine.Vector<PriceVO>(new PriceVO[0]);
            // Walks the list in pairs. With "a;3;b;5", indices 0 and 2 give (a,3) and (b,5). An
            // unpaired last element, such as the empty one after a trailing ";", is ignored.
            for (int index = 0; index < (long)(_bonusParcedDataRow.length - 1u); index += 2)
            {
                string bonusItemId = _bonusParcedDataRow.args[index] as string;
                string bonusQty = fixString(_bonusParcedDataRow.args[index + 1].ToString());
                _listOfBonuses.push(new PriceVO[] { new PriceVO(bonusItemId, uint.Parse(bonusQty)) });
            }
        }

        /// <summary>
        /// Removes every slash, backslash and double quote by splitting on them and concatenating
        /// the pieces. For example, "\"42\"" splits into empty, 42, empty and becomes "42".
        /// </summary>
        public string fixString(string _brokenString)
        {
            string[] _searchSymbols = new string[] { "/", "\\", "\"" };
            string _fixed = "";
            string[] _stringCutted = _brokenString.Split(_searchSymbols, StringSplitOptions.None);
            for (int _i = 0; _i < _stringCutted.Length - 1; ++_i)
            {
                _fixed += !(_stringCutted[_i] != "") ? "" : _stringCutted[_i];
            }
            if (_stringCutted.Length > 0) _fixed += _stringCutted[_stringCutted.Length - 1];
            return _fixed;
        }

        public string id
        {
            get { return _id; }
        }

        public string type
        {
            get { return _type; }
        }

        public string from
        {
            get { return _from; }
        }

        public uint time
        {
            get { return _time; }
        }

        public UnityEngine.Vector<PriceVO> listOfBonuses
        {
            get { return _listOfBonuses; }
        }
    }
}
