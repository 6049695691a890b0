// Stand-in of Graph Maker's axis graph (WMG_Axis_Graph, WMG_Axis, WMG_Series, WMG_Graph_Tooltip, WMG_Node): keeps the data, builds the axis labels; draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WMG_Axis_Graph : MonoBehaviour
{
    public WMG_Axis xAxis = new WMG_Axis();
    public WMG_Axis yAxis = new WMG_Axis();
    public int axisWidth = 2;
    public int tooltipNumberDecimals = 2;
    public WMG_Graph_Tooltip theTooltip = new WMG_Graph_Tooltip();
    public List<WMG_Series> lineSeries = new List<WMG_Series>();

    public WMG_Series addSeries()
    {
        var s = new WMG_Series { theGraph = this, seriesName = "Series" + (lineSeries.Count + 1) };
        lineSeries.Add(s);
        return s;
    }

    // The graph redraws each frame: the axes' labels come from their labelers.
    void Update()
    {
        // Only the label strings are rebuilt each frame and nothing is drawn, unlike Graph Maker,
        // which renders the axes and series on screen.
        xAxis.UpdateLabels();
        yAxis.UpdateLabels();
    }
}

[Serializable]
public class WMG_Axis
{
    public delegate string AxisLabelLabeler(WMG_Axis axis, int labelIndex);

    public float AxisMinValue = 0;
    public float AxisMaxValue = 20;
    public int AxisNumTicks = 5;
    public Color AxisLabelColor = Color.black;
    [NonSerialized] public AxisLabelLabeler axisLabelLabeler;
    public List<string> axisLabels = new List<string>();

    public void UpdateLabels()
    {
        axisLabels.Clear();
        for (int i = 0; i < AxisNumTicks; i++)
        {
            if (axisLabelLabeler != null) { axisLabels.Add(axisLabelLabeler(this, i)); continue; }
            float step = AxisNumTicks > 1 ? (AxisMaxValue - AxisMinValue) / (AxisNumTicks - 1) : 0f;
            axisLabels.Add((AxisMinValue + i * step).ToString("0.##"));
        }
    }
}

[Serializable]
public class WMG_Series
{
    public string seriesName = "";
    public List<Vector2> pointValues = new List<Vector2>();
    public Color lineColor = Color.white;
    public Color pointColor = Color.white;
    public float pointWidthHeight = 5;
    public WMG_Axis_Graph theGraph;

    public Vector2 getNodeValue(WMG_Node aNode) { return pointValues[aNode.index]; }
}

[Serializable]
public class WMG_Graph_Tooltip
{
    public delegate string TooltipLabeler(WMG_Series series, WMG_Node node);
    [NonSerialized] public TooltipLabeler tooltipLabeler;
}

// A point of a series, as handed to the tooltip labeler.
public class WMG_Node
{
    public WMG_Series series;
    public int index;
}
