/*
 * ScriptableObject asset holding the investment table; InvestInfo divides its stake by
 * investPecent of rows picked by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvestLevelData : ScriptableObject
{
    [System.Serializable]
    public class InvestAttribute
    {
        public int investID;
        public int investPecent;
        public string investTitle;
        public string investDivi;
    }

    public List<InvestAttribute> investlist = new List<InvestAttribute>();
}
