using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// One year of tutorial data, a Month element a month in order. fObject and sObject name the
/// first and second wave's kinds by the managers' prefab field names.
/// </summary>
public class TutorialXML
{
    /// <summary>
    /// The kinds in the order of the pools that checkfObject and checksObject take.
    /// </summary>
    public static readonly string[] kinds = { "normal", "speed", "back", "invisible", "zigzag", "mirror", "twin", "scoreup", "size", "shield", "nuclear" };

    public XmlNodeList tKind;
    public XmlNodeList fExplain;
    public XmlNodeList sExplain;
    public XmlNodeList fBallCount;
    public XmlNodeList sBallCount;
    public XmlNodeList fObject;
    public XmlNodeList sObject;

    public void setFileName(string fileName)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(Resources.Load<TextAsset>(fileName).text);
        tKind = document.SelectNodes("/Tutorial/Month/tKind");
        fExplain = document.SelectNodes("/Tutorial/Month/fExplain");
        sExplain = document.SelectNodes("/Tutorial/Month/sExplain");
        fBallCount = document.SelectNodes("/Tutorial/Month/fBallCount");
        sBallCount = document.SelectNodes("/Tutorial/Month/sBallCount");
        fObject = document.SelectNodes("/Tutorial/Month/fObject");
        sObject = document.SelectNodes("/Tutorial/Month/sObject");
    }

    public IEnumerator checkfObject(params List<GameObject>[] pools)
    {
        return Spawn(fObject, pools);
    }

    public IEnumerator checksObject(params List<GameObject>[] pools)
    {
        return Spawn(sObject, pools);
    }

    /// <summary>
    /// Spawns the current month's wave, a kind every 1.5 seconds.
    /// </summary>
    IEnumerator Spawn(XmlNodeList wave, List<GameObject>[] pools)
    {
        foreach (string kind in wave[TutorialSelect.round % 14 - 1].InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
        {
            Singleton<ObjectPool>.GetInstance.Active(pools[Array.IndexOf(kinds, kind)]);
            yield return new WaitForSeconds(1.5f);
        }
    }
}
