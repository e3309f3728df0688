/*
 * Models a power-law rating curve Q = c·(H − h0)^n between water level and discharge, in both
 * directions, and trims a data series to a calendar-date window.
 */
using LANNOLOR.Solutions.Generic;
using System;
using System.Collections.Generic;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    public static class RCCalculate
    {
        /// <summary>
        /// Computes ln Q = ln c + n·ln(level − h0), then exponentiates. Any null input makes qLog
        /// null, and the method returns NaN. For example, with c=2, n=1.5, h0=1 and level=5: ln 2 +
        /// 1.5·ln 4 ≈ 2.773, and exp gives 16.
        /// </summary>
        public static double? QCalculate(double? level, double? c, double? n, double? h0)
        {
            double? cLog = c.HasValue ? Math.Log(c.Value) : (double?)null;
            double? nLog = n;

            double? H1mH0 = level - h0;


            double? hLog = H1mH0.HasValue ? Math.Log(H1mH0.Value) : (double?)null;
            nLog *= hLog;

            double? qLog = cLog + nLog;

            return (qLog != null) ? Math.Exp(Convert.ToDouble(qLog)) : double.NaN;
        }

        /// <summary>
        /// Inverts QCalculate. With Q=16, c=2, n=1.5 and h0=1, (16/2)^(1/1.5) = 4, and adding h0
        /// gives level 5.
        /// </summary>
        public static double HCalculate(double discharge, double c, double n, double h0)
        {
            return Math.Pow(discharge / c, 1.0 / n) + h0;
        }

        /// <summary>
        /// Keeps the points whose date falls between start and end, with both ends inclusive, and
        /// writes them into result. When ds is null, result is returned unchanged.
        /// </summary>
        public static IDataSeries TruncateDSByPeriod(IDataSeries ds, DateTime start, DateTime end, IDataSeries result)
        {
            if (ds != null)
            {
                IList<IDataSeriesValuePair> values = new List<IDataSeriesValuePair>();
                DateTime time;
                foreach (IDataSeriesValuePair p in ds.GetAll())
                {
                    time = p.XValue;
                    if (CompareTimesByYearMonthDay(time, start) >= 0 && CompareTimesByYearMonthDay(time, end) <= 0)
                    {
                        values.Add(p);
                    }
                }

                result.SetData(values);
            }
            return result;
        }
        public static int CompareTimesByYearMonthDay(DateTime t1, DateTime t2)
        {
            // Starting at -1 covers every earlier case. Only a later or equal year, month and day
            // change it to 1 or 0, and the time of day is ignored.
            int result = -1;
            if (t1.Year > t2.Year)
            {
                result = 1;
            }
            else if (t1.Year == t2.Year)
            {
                if (t1.Month > t2.Month)
                {
                    result = 1;
                }
                else if (t1.Month == t2.Month)
                {
                    if (t1.Day > t2.Day)
                    {
                        result = 1;
                    }
                    else if (t1.Day == t2.Day)
                    {
                        result = 0;
                    }
                }
            }

            return result;
        }
    }
}
