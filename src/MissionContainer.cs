/*
 * Holds one mission's settings (map, car state, parts, description, pay and goals) in a form
 * XmlSerializer reads and writes under a missiondata root.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("missiondata"), Serializable()]
public class MissionContainer
{
    public string map = "garaz1";
    public string car = "";
    public Color carColor = new Color(1,1,1,0);
    public float carGlobalCondition = 1f;
    public float carOilLevel;
    public float carOilCondition;
    /// <summary>
    /// XmlSerializer writes each entry as a Part element inside one Parts element.
    /// </summary>
    [XmlArray("Parts"), XmlArrayItem("Part")]
    public MissionPartContainer[] Parts;
    public string desc = "";
    public int pay;
    [XmlArray("Goals"), XmlArrayItem("Goal")]
    public MissionGoalContainer[] Goals;
}
