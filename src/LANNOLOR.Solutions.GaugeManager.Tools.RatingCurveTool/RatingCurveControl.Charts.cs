/*
 * Builds and fills the chart pieces of the rating-curve control: chart areas, legends and series
 * for H/Q scatter plots and the Q-difference view. H/Q points come either from grid rows or from
 * an H and a Q time series matched within ten seconds, and each point keeps its timestamp in Tag
 * so later steps can filter by period. _SetColorScatterPoint splits those points into per-period
 * coloured series on _hqScatterAdvancedChart. _BuildRatingCurveDic turns rating-curve segments
 * into lookup ranges by date and water level, which _CalculateQ searches. Each legend is named
 * after its chart area, and _ClearChartAreaFromChart relies on that.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.UI;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.Generic.Tools;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    public partial class RatingCurveControl : UserControl, IDataViewControl
    {
        /// <summary>
        /// Update Q/H Series
        /// </summary>
        /// <param name="series"></param>
        private void _BindData(Series series)
        {
            if (_hqRADataView != null)
            {
                // The three arrays are indexed by grid row, so a row that is skipped below keeps
                // default values, and its tag stays DateTime.MinValue.
                int dataCount = _hqRADataView.Rows.Count;
                double[] xValues = new double[dataCount];
                double[] yValues = new double[dataCount];
                DateTime[] pointTags = new DateTime[dataCount];
                // The raw series plots column 3 against column 1; any other series plots column 4
                // against column 2. Column 0 supplies the timestamp in both cases.
                if (series.Name == _hqRaw)
                {
                    for (int i = 0; i < dataCount; i++)
                    {                           
                        // Both the X and the Y cell must be filled for the row to be used;
                        // otherwise the row is left at its defaults and dropped later.
                        if ((_hqRADataView[1, i].Value != null) && (_hqRADataView[3, i].Value != null))
                        {
                            xValues[i] = (Double)_hqRADataView[3, i].Value;
                            yValues[i] = (Double)_hqRADataView[1, i].Value;
                            pointTags[i] = (DateTime)_hqRADataView[0, i].Value;
                        }           
          
                    }
                }
                else
                {
                    for (int i = 0; i < dataCount; i++)
                    {
                        if ((_hqRADataView[2, i].Value != null) && (_hqRADataView[4, i].Value != null))
                        {                           
                            xValues[i] = (Double)_hqRADataView[4, i].Value;
                            yValues[i] = (Double)_hqRADataView[2, i].Value;
                            pointTags[i] = (DateTime)_hqRADataView[0, i].Value;
                        }        
            
                    }

                }
                // Existing points are removed so that calling this again rebuilds the series
                // rather than appending to it.
                series.Points.Clear();
                for (int i = 0; i < dataCount; i++)
                {
                    // A MinValue tag marks a row that had a missing value, so the row gets no
                    // point. A row whose own timestamp is MinValue is dropped the same way.
                    if (pointTags[i] == DateTime.MinValue)
                    {
                        continue;
                    }
                    DataPoint p = new DataPoint();
                    p.XValue = xValues[i];
                    p.YValues = new double[] { yValues[i] };
                    p.Tag = pointTags[i];
                    series.Points.Add(p);
                }                 
            }
        }

        /// <summary>
        /// Create Chart Area
        /// </summary>
        /// <param name="chartAreaName"></param>
        /// <returns></returns>
        private ChartArea _CreateChartArea(String chartAreaName)
        {
            ChartArea chartArea = new ChartArea();
            chartArea.Name = chartAreaName;
            chartArea.InnerPlotPosition.Auto = true;
            chartArea.AlignmentOrientation = AreaAlignmentOrientations.Vertical;
            chartArea.AlignmentStyle = AreaAlignmentStyles.All;

            // Users can select a range along X and zoom into it; the empty line colour hides the
            // cursor line itself.
            chartArea.CursorX.IsUserEnabled = true;
            chartArea.CursorX.IsUserSelectionEnabled = true;
            chartArea.CursorX.LineColor = Color.Empty;
            chartArea.AxisX.IsStartedFromZero = true;

            // These minimum view sizes limit how far a zoom can go: 0.001 on the value axes and
            // 0.25 on the X axes.
            chartArea.AxisY.ScaleView.MinSize = 0.001;
            chartArea.AxisX.ScaleView.MinSize = 0.25;
            chartArea.AxisY2.ScaleView.MinSize = 0.001;
            chartArea.AxisX2.ScaleView.MinSize = 0.25;

            chartArea.AxisY.LabelAutoFitMaxFontSize = 8;
            chartArea.AxisX.LabelAutoFitMaxFontSize = 8;
            chartArea.AxisY.MajorGrid.LineColor = Color.LightGray;
            chartArea.AxisX.MajorGrid.LineColor = Color.LightGray;


            // The cursor moves along X in steps of 1 and along Y in steps of 0.0001.
            chartArea.CursorX.Interval = 1;
            chartArea.CursorY.Interval = 0.0001;

            return chartArea;
        }

        /// <summary>
        /// The legend gets the same name as its chart area and is docked inside it.
        /// _ClearChartAreaFromChart finds legends through this naming rule.
        /// </summary>
        private Legend _AddNewLegendArea(String chartAreaName)
        {
            return new Legend()
            {
                Name = chartAreaName,
                Title = String.Empty,
                IsDockedInsideChartArea = true,
                InsideChartArea = chartAreaName,
                Alignment = StringAlignment.Near,
                Docking = Docking.Right,
                DockedToChartArea = chartAreaName
            };
        }

        /// <summary>
        /// Produces a timestamped spline line with white markers, used here for the Q-difference
        /// series.
        /// </summary>
        private Series _CreateSeries(String seriesName)
        {
            return new Series()
            {
                Name = seriesName,
                XValueType = ChartValueType.DateTime,
                ChartType = SeriesChartType.Spline,
                Color = Color.SteelBlue,
                MarkerBorderColor = Color.SteelBlue,
                MarkerColor = Color.White,
                MarkerSize = 10,
                BorderWidth = 2,
            };
        }
       
        /// <summary>
        /// Produces a numeric-X point series with circle markers and no chart area assigned;
        /// callers set the area, the legend and sometimes the chart type.
        /// </summary>
        private Series _CreateScatterSeries(String seriesName)
        {
            return new Series()
            {
                Name = seriesName,
                XValueType = ChartValueType.Double,
                ChartType = SeriesChartType.FastPoint,
                MarkerStyle = MarkerStyle.Circle,
                MarkerSize = 8
            };
        }
             
        /// <summary>
        /// Set Color Scatter Chart point
        /// </summary>
        private void _SetColorScatterPoint(List<DateTime> periods)
        {
            // Turns on and checks the colour menu item before the chart is rebuilt.
            _itemColor.Enabled = true;
            _itemColor.Checked = true;
            // Makes sure the advanced chart is shown and already holds the coloured scatter area
            // before any series point at it.
            _CheckColorScatterAdvanced();

            // Every series on the advanced chart is removed, not only the coloured ones, and the
            // two tracking lists are reset to match.
            _hqScatterAdvancedChart.Series.Clear();
            _scatterAdvancedSeriesRaw.Clear();
            _scatterAdvancedSeriesApp.Clear();
            if (_rawScatterSeries.Points.Count > 0)
            {                
                // The latest raw timestamp is used only as the closing date in the last period's
                // label.
                DateTime maxTime = (DateTime)_rawScatterSeries.Points.Max(f => f.Tag);
                for (int i = 0; i < periods.Count; i++)
                {
                    
                    String domainName = String.Empty;

                    IList<DataPoint> rawPoints = new List<DataPoint>();
                    IList<DataPoint> appPoints = new List<DataPoint>();
                    // Each period but the last runs from periods[i], exclusive, to periods[i + 1],
                    // inclusive. With periods P0 and P1, the first pass takes tags in (P0, P1] and
                    // the second takes every tag after P1. Tags at or before P0 fall into no
                    // series.
                    if (i != periods.Count - 1)
                    {                        
                        domainName = periods[i].ToShortDateString() + "-" + periods[i + 1].ToShortDateString();
                        // ToList runs the filter right away, so the lambda reads the current value
                        // of i.
                        rawPoints = _rawScatterSeries.Points.Where(p => ((DateTime)p.Tag > periods[i] && (DateTime)p.Tag <= periods[i + 1])).ToList();
                        appPoints = _approvedScatterSeries.Points.Where(p => ((DateTime)p.Tag > periods[i] && (DateTime)p.Tag <= periods[i + 1])).ToList();
                    }
                    else
                    {
                        domainName = periods[i].ToShortDateString() + "-" + maxTime.ToShortDateString();                       
                        rawPoints = _rawScatterSeries.Points.Where(p => ((DateTime)p.Tag > periods[i])).ToList();
                        appPoints = _approvedScatterSeries.Points.Where(p => ((DateTime)p.Tag > periods[i])).ToList();
                    }

                    String seriesRawName = domainName + _hqRaw;
                    Series serieRaw = _CreateScatterDataSeries(seriesRawName, rawPoints);
                    // Raw markers are drawn at size 14 and approved markers at size 7. Because the
                    // approved series is added second, it sits on top of the larger raw markers.
                    serieRaw.MarkerSize = 14;
                    _hqScatterAdvancedChart.Series.Add(serieRaw);
                    _scatterAdvancedSeriesRaw.Add(serieRaw);
                    
                    String seriesAppName = domainName + _hqApproved;
                    Series serieApp = _CreateScatterDataSeries(seriesAppName, appPoints);
                    serieApp.MarkerSize = 7;
                    _hqScatterAdvancedChart.Series.Add(serieApp);
                    _scatterAdvancedSeriesApp.Add(serieApp);
                }                
            }           
        }

        private void _CheckColorScatterAdvanced()
        {
            // The advanced chart replaces whatever the scatter panel currently shows.
            if (!_pnlScatter.Controls.Contains(_hqScatterAdvancedChart))
            {
                _pnlScatter.Controls.Clear();
                _pnlScatter.Controls.Add(_hqScatterAdvancedChart);
            }
            // The coloured area and its legend are added only when no area of that name exists, so
            // repeated calls do not add duplicates.
            Boolean exist = false;
            foreach (var area in _hqScatterAdvancedChart.ChartAreas)
            {
                if (area.Name.Equals(_hqColoredScatterChartAreaName))
                {
                    exist = true;
                    break;
                }
            }
            if (!exist)
            {
                _hqScatterAdvancedChart.ChartAreas.Add(_CreateColorScatterChartArea(_hqColoredScatterChartAreaName));
                _hqScatterAdvancedChart.Legends.Add(_AddNewLegendArea(_hqColoredScatterChartAreaName));
            }
        }
      
        private void _CheckDiffAdvanced()
        {
            // Follows the same pattern as _CheckColorScatterAdvanced, but for the Q-difference
            // area.
            if (!_pnlScatter.Controls.Contains(_hqScatterAdvancedChart))
            {
                _pnlScatter.Controls.Clear();
                _pnlScatter.Controls.Add(_hqScatterAdvancedChart);
            }
            Boolean exist = false;
            foreach (var area in _hqScatterAdvancedChart.ChartAreas)
            {
                if (area.Name.Equals(_qdChartAreaName))
                {
                    exist = true;
                    break;
                }
            }
            if (!exist)
            {
                // The area added here is a new, bare one with only a Y title. It is not the
                // _chartAreaDiff field built by _CreateQDChartArea.
                ChartArea diffArea = new ChartArea();
                diffArea.Name = _qdChartAreaName;
                diffArea.AxisY.Title = _qDiff;
                _hqScatterAdvancedChart.ChartAreas.Add(diffArea);
                // This adds the legend built by _CreateQDChartArea, so that method has to run
                // first to set _legendDiff.
                _hqScatterAdvancedChart.Legends.Add(_legendDiff);
            }
        }

        private Series _CreateScatterDataSeries(String name, IList<DataPoint> points)
        {
            // Each per-period series is placed in the coloured scatter area and its legend, which
            // _CheckColorScatterAdvanced creates.
            Series series = _CreateScatterSeries(name);
            series.ChartArea = _hqColoredScatterChartAreaName;
            series.Legend = _hqColoredScatterChartAreaName;
            
            foreach (var point in points)
            {
                series.Points.Add(point);
            }          
            return series;
        }

        private void _ClearChartAreaFromChart(Chart chart, String chartAreaName)
        {
            // Series are removed before the area so that no remaining series points at an area
            // that no longer exists.
            List<Series> seriesList = chart.Series.Where(f => f.ChartArea.Equals(chartAreaName)).ToList();
            foreach (var series in seriesList)
            {
                chart.Series.Remove(series);
            }
            ChartArea area = chart.ChartAreas.FirstOrDefault(f => f.Name.Equals(chartAreaName));
            if (area != null)
            {
                chart.ChartAreas.Remove(area);
            }
            // The legend is found by the area name, which matches how _AddNewLegendArea names
            // legends.
            Legend legend = chart.Legends.FirstOrDefault(f => f.Name.Equals(chartAreaName));
            if (legend != null)
            {
                chart.Legends.Remove(legend);
            }
        }

        private ChartArea _CreateQHApprovedChartArea()
        {
            // The new area shows approved H/Q points from the basic scatter chart on axes that do
            // not start at zero.
            ChartArea chartArea = _CreateChartArea(_hqApprovedChartAreaName);
            chartArea.AxisX.Title = "H approved [m]";
            chartArea.AxisY.Title = "Q approved [m^3/s]";  
            chartArea.AxisX.IsStartedFromZero = false;
            chartArea.AxisY.IsStartedFromZero = false;   
                      
            _hqScatterAdvancedChart.ChartAreas.Add(chartArea);
            _hqScatterAdvancedChart.Legends.Add(_AddNewLegendArea(_hqApprovedChartAreaName));

            Series approvedSeries = _CreateScatterSeries(_hqApproved);
            approvedSeries.ChartType = SeriesChartType.Point;
            foreach (var point in _hqScatterChart.Series[_hqApproved].Points)
            {
                
                // Each source point's X and Y are swapped, and its timestamp tag is copied, so the
                // point can still be filtered by date.
                approvedSeries.Points.AddXY(point.YValues[0], point.XValue);
                approvedSeries.Points[approvedSeries.Points.Count - 1].Tag = point.Tag;           
            }
            approvedSeries.ChartArea = _hqApprovedChartAreaName;
            approvedSeries.Legend = _hqApprovedChartAreaName;
            approvedSeries.Color = Color.SteelBlue;

            _hqScatterAdvancedChart.Series.Add(approvedSeries);
            return chartArea;
        }

        /// <summary>
        /// Create Q Difference Chart Area
        /// </summary>
        private void _CreateQDChartArea()
        {
            // This only builds the difference area, legend and series and stores them in fields;
            // nothing is added to a chart here.
            this._chartAreaDiff = _CreateChartArea(_qdChartAreaName);       
            this._chartAreaDiff.AxisX.Title = _qDiff;
            this._chartAreaDiff.AxisY.Title = _qDiff;
            
            this._legendDiff = _AddNewLegendArea(_qdChartAreaName);

            this._qDifferenceSeries = _CreateSeries(_qDiff);                       
            this._qDifferenceSeries.ChartArea = _qdChartAreaName;
            this._qDifferenceSeries.Legend = _qdChartAreaName;
            this._qDifferenceSeries.MarkerStyle = MarkerStyle.Circle;
        }

        private Double? _CalculateQ(DateTime date, Double waterLevel)
        {
            // The date interval is half-open, so a date equal to one interval's end falls into the
            // next interval.
            KeyValuePair<DateTime[], Dictionary<Double?[], IRatingCurveSegment>> pair =
                _dicRCRelations.FirstOrDefault(f => (f.Key[0] <= date && date < f.Key[1]));
            if (pair.Key != null && pair.Value != null)
            {
                Dictionary<Double?[], IRatingCurveSegment> segmentList = pair.Value;
                // The level range is also half-open, [lower, upper); a level below 0 or above
                // every range finds no segment.
                KeyValuePair<Double?[], IRatingCurveSegment> segment = 
                    segmentList.FirstOrDefault(f => ((Double)f.Key[0] <= waterLevel && waterLevel < (Double)f.Key[1]));
                if (segment.Key != null && segment.Value != null)
                {
                    return RCCalculate.QCalculate(waterLevel, segment.Value.CValue, segment.Value.nValue,
                                                       segment.Value.H0Value);
                }
            }
            // NaN, not null, is returned when no date interval or level segment matches.
            return Double.NaN;
        }

        private Dictionary<DateTime[], Dictionary<Double?[], IRatingCurveSegment>> _BuildRatingCurveDic(Dictionary<String, List<IRatingCurveSegment>> rcParams)
        {           
            Dictionary<DateTime[], Dictionary<Double?[], IRatingCurveSegment>> dic = new Dictionary<DateTime[], Dictionary<Double?[], IRatingCurveSegment>>();
           
            // Key i gives the start of interval i, and key i + 1 gives its end; the last key runs
            // to DateTime.MaxValue. For this to give contiguous ranges, the keys must be
            // enumerated in ascending date order.
            for (int i = 0; i < rcParams.Count; i++ )
            {
                DateTime startTime;
                DateTime endTime;
                DateTime[] dateInterval;
                // An entry with no segments adds no interval. The interval before it still ends at
                // its key, so dates from that key up to the next key find nothing in _CalculateQ.
                List<IRatingCurveSegment> collection = rcParams.ElementAt(i).Value;
                if (collection.Count > 0)
                {
                    if (i + 1 == rcParams.Count)
                    {
                        startTime = DateTime.Parse(rcParams.ElementAt(i).Key);
                        endTime = DateTime.MaxValue;
                        dateInterval = new DateTime[]{startTime, endTime};
                        dic.Add(dateInterval, new Dictionary<Double?[], IRatingCurveSegment>());
                    }
                    else
                    {
                        startTime = DateTime.Parse(rcParams.ElementAt(i).Key);
                        endTime = DateTime.Parse(rcParams.ElementAt(i+1).Key);
                        dateInterval = new DateTime[] { startTime, endTime };
                        dic.Add(dateInterval, new Dictionary<Double?[], IRatingCurveSegment>());
                    }
                    if (collection.Count > 0)
                    {
                        // The first segment also covers the range from level 0 up to its own
                        // Level.
                        dic[dateInterval].Add(new Double?[] { 0.0d, collection[0].Level }, collection[0]);                       
                        for (int j = 0; j < collection.Count; j++)
                        {
                            if (j + 1 == collection.Count)
                            {
                                // The last segment covers everything from its Level upward. With
                                // Levels 0.5 and 1.2 for segments A and B, the result is [0, 0.5]
                                // to A, [0.5, 1.2] to B and [1.2, MaxValue] to B.
                                dic[dateInterval].Add(new Double?[] { collection[j].Level, Double.MaxValue }, collection[j]);                                                                   
                            }
                            else
                            {
                                // The range between segment j's Level and segment j+1's Level is
                                // assigned to segment j+1, not to segment j.
                                dic[dateInterval].Add(new Double?[] { collection[j].Level, collection[j + 1].Level }, collection[j + 1]);                          
                            }
                        }
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// Set QH Series Data
        /// </summary>
        /// <param name="series"></param>
        /// <param name="hSeries"></param>
        /// <param name="qSeries"></param>
        private void _SetScatterSeriesData(Series series, IDataSeries hSeries, IDataSeries qSeries)
        {
            series.Points.Clear();
            // The points are built by matching each H value to a Q value by timestamp, not by list
            // position.
            IList<IDataSeriesValuePair> hPairs = hSeries.GetAll();
            IList<IDataSeriesValuePair> qPairs = qSeries.GetAll();
            for (int i = 0; i < hPairs.Count; i++)
            {
                // The first Q value within 10 seconds of the H timestamp is taken. This is a
                // linear search per H value, so the cost grows with the product of both counts.
                IDataSeriesValuePair pair = qPairs.FirstOrDefault(f=>Math.Abs((f.XValue-hPairs[i].XValue).TotalSeconds)<=10);
                // A point is added only when a Q match exists, both values are non-null, and H is
                // not NaN; a NaN Q value is not filtered out.
                if (pair != null && pair.YValue!=null && hPairs[i].YValue != null && !Double.IsNaN((Double)hPairs[i].YValue))
                {
                    DataPoint point = new DataPoint();
                    // H becomes X and Q becomes Y, and the H timestamp is kept in Tag for period
                    // filtering later.
                    point.XValue = (double) hPairs[i].YValue;
                    point.YValues = new double[]{(double) pair.YValue};
                    point.Tag = hPairs[i].XValue;
                    series.Points.Add(point);
                }
            }
        }

        /// <summary>
        /// Set Q Diff Series Data
        /// </summary>
        /// <param name="series"></param>
        /// <param name="ds"></param>
        private void _SetSeriesData(Series series, IDataSeries ds)
        { 
            IList<IDataSeriesValuePair> pairs = ds.GetAll();
           
            // Timestamps and nullable values are copied into parallel arrays in series order for
            // the binding call below.
            DateTime[] xValues = new DateTime[pairs.Count];
            Double?[] yValues = new Double?[pairs.Count];
            for (int i = 0; i < pairs.Count; i++)
            {                
                IDataSeriesValuePair pair = pairs[i];
                xValues[i] = pair.XValue;   
                yValues[i] = pair.YValue;       
            }
            // When the data series is empty, binding is skipped, so the chart series keeps
            // whatever points it already had.
            if (pairs.Count > 0)                 
                series.Points.DataBindXY (xValues, new System.Collections.IEnumerable[] {yValues});

        }
       
    }
}
