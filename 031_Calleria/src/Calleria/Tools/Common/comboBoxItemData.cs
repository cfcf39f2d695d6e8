/*
 * Pairs display text with an arbitrary data object. ToString returns the text, so a list control
 * that shows items through ToString displays it while carrying the object along.
 */
#pragma warning disable 168
#pragma warning disable 219
using System;

namespace Calleria.Tools.Common
{
    public class comboBoxItemData
    {
        public string comboItem;
        public Object comboItemData;
        //Constructor initializes instance variables 
        public comboBoxItemData(String item, Object data)
        {
            this.comboItem = item;
            this.comboItemData = data;
        }
        public override String ToString()
        {
            return this.comboItem;
        }
    }
}
