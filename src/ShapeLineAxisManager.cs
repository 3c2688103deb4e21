/*
 * Positions and shows a guide line when the segment from (x1, y1) to (x2, y2) lies within
 * match_degree degrees of horizontal or vertical, and otherwise leaves it collapsed.
 */
using System;
using System.Windows;
using System.Linq;
using System.Windows.Shapes;

namespace DalviTra
{
    /// <summary>
    /// 形状图线辅助线管理类
    /// </summary>
    public class ShapeLineAxisManager
    {
        /// <summary>
        /// 展示对齐线
        /// </summary>
        public static void ShowAxisLine(ref Line line, double x1, double x2, double y1, double y2, double match_degree = 5)
        {
            line.Visibility = Visibility.Collapsed;
            double x_count = Math.Abs(x1 - x2);

            // When x1 equals x2 the division gives infinity, so degree is 90 and the vertical
            // guide shows; when both points coincide it gives NaN and both tests fail.
            double atan = Math.Abs(Math.Atan(Math.Abs(y1 - y2) / x_count));
            double degree = 180 * atan / Math.PI;

            double vertical_degree = Math.Abs(90 - degree);

            int x_sign = Math.Sign(x1 - x2);
            int y_sign = Math.Sign(y1 - y2);

            double x_min = Math.Min(x1, x2);
            double x_max = Math.Max(x1, x2);
            double y_min = Math.Min(y1, y2);
            double y_max = Math.Max(y1, y2);


            // These always pick x2 and y2, so the guide passes through the second point.
            double xValue = x_sign < 0 ? x_max : x_min;
            double yValue = y_sign < 0 ? y_max : y_min;


            if (degree < match_degree)
            {
                line.X1 = x_min;
                line.X2 = x_max;
                line.Y1 = yValue;
                line.Y2 = yValue;
                line.Visibility = Visibility.Visible;
            }

            // The vertical test runs last, so it wins if both match, which needs match_degree
            // above 45.
            if (vertical_degree < match_degree)
            {
                line.X1 = xValue;
                line.X2 = xValue;
                line.Y1 = y_min;
                line.Y2 = y_max;
                line.Visibility = Visibility.Visible;
            }
        }
    }
}
