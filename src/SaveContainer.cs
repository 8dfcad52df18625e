/*
 * Save file layout for XmlSerializer: root element savedata holding car, mission, money, book
 * levels, oil values, em_ fields and a Parts list of Part elements.
 */
using System;
using System.Xml.Serialization;

[XmlRoot("savedata"), Serializable()]
public class SaveContainer
{
    public string car = "";
    public int mission;
    public int money;
    public int[] bookLevel = new int[3];
    public float carOilLevel;
    public float carOilCondition;
    public int em_pay;
    public bool em_goal_oil;
    public int em_goal_chiptune;
    public float em_carGlobalCondition;
    [XmlArray("Parts"), XmlArrayItem("Part")]
    public PartScriptContainer[] Parts = new PartScriptContainer[0];
}
