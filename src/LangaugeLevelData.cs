using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LangaugeLevelData : ScriptableObject
{
    [Serializable]
    public class LanguageAttribute
    {
        /// <summary>
        /// One entry per interface text, keyed by this number, with one string per language.
        /// </summary>
        public int languageNumber;      //인터페이스에 들어가는 번호를 가져온다.
        public string korea;
        public string english;
        public string japan;            //이부분은 필요한 언어를 추가해주면 된다.
    }

    public List<LanguageAttribute> Languagelist = new List<LanguageAttribute>();


}
