/*
 * Reads plot data from SQLite tables through a single shared instance. One query maps a character
 * row to PlotCharacterData, and the other collects every dialogue row of a plot into one PlotData.
 * HRScenePlotDialogue uses the character lookup to resolve the speaker of each dialogue line.
 */
using UnityEngine;
using PublicClass;

public class HRXmlPlotDialogue
{
    private static HRXmlPlotDialogue mInstance;
    private string mSelectQueryGetPlotCharDataByCharId = "SELECT * FROM base_plot_character_tb where CharId = {0};";
    private string mSelectQueryGetPlotDataByPlotId = "SELECT * FROM base_plot_dialogue_tb where PlotId = {0};";

    public static HRXmlPlotDialogue GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new HRXmlPlotDialogue();
        }
        return mInstance;
    }

    /// <summary>
    /// Returns only the first matching row, or null when the CharId has no row.
    /// </summary>
    public PlotCharacterData GetPlotCharDataByCharId(int charId)
    {
        string query = string.Format(mSelectQueryGetPlotCharDataByCharId, charId);
        SQLiteQuery queryData = GTXml.GetInstance().GetSQLiteQueryByQuery(query);
        while (queryData.Step())
        {
            PlotCharacterData data = new PlotCharacterData()
            {
                CharId = queryData.GetInteger("CharId"),
                ImageId = queryData.GetInteger("ImageId"),
                Name = queryData.GetString("Name")
            };
            return data;
        }
        return null;
    }

    /// <summary>
    /// Adds one PlotDialogueData per row in query order. Id and PlotId are overwritten on each row,
    /// so they hold the last row's values. Returns null when no rows match.
    /// </summary>
    public PlotData GetPlotDataByPlotId(int mPlotId)
    {
        string query = string.Format(mSelectQueryGetPlotDataByPlotId, mPlotId);
        SQLiteQuery queryData = GTXml.GetInstance().GetSQLiteQueryByQuery(query);
        PlotData data = new PlotData();
        while (queryData.Step())
        {
            PlotDialogueData dialData = new PlotDialogueData();
            int id = 0;
            int plotId = 0;
            int anchorType = 0;
            
            id = queryData.GetInteger("Id");
            plotId = queryData.GetInteger("PlotId");
            dialData.IndexId = queryData.GetInteger("IndexId");
            anchorType = queryData.GetInteger("AnchorType");
            // The stored integer is cast directly to ANCHORTYPE; PlayDialogue treats any value
            // other than LEFT as the right side.
            dialData.AnchorType = (PlotDialogueData.ANCHORTYPE)anchorType;
            dialData.CharId = queryData.GetInteger("CharId");
            dialData.Content = queryData.GetString("Content");

            data.Id = id;
            data.PlotId = plotId;
            data.ListPlotDialogueData.Add(dialData);
        }
        if (data.ListPlotDialogueData.Count > 0)
        {
            return data;
        }
        return null;
    }
}
