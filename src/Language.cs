/*
 * Row type and sheet asset for text by language: an id, a language name and its strings.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using geniikw.DataSheetLab;
[Serializable]
public class LangData
{
    public int id;
    public string language;
    public List<string> datas;
}
[CreateAssetMenu]
public class LanguageData : Sheet<LangData>
{

}
