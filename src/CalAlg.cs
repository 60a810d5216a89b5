/*
 * Fits an affine map from sample coordinates (m, n) to reference coordinates (x, y), so that x =
 * Ax*m + Bx*n + Cx and y = Ay*m + By*n + Cy, and returns the six coefficients in that order. With
 * exactly three points it solves the system exactly by Cramer's rule. With more points it folds
 * the least-squares normal equations into three pseudo-points of the same shape, so one set of
 * closed-form formulas at the end serves both cases.
 */
using System.Collections.Generic;

namespace Belvitec.Library
{
    public static class CalAlg
    {
        public static List<double> CalcCoefficients(List<List<int>> SamplePoint, List<List<int>> ReferencePoint)
        {
            List<double> coefficients = new List<double>();
            
            int i, pointnum = SamplePoint.Count;
            double det;
            double[] ms = new double[3];
            double[] ns = new double[3];
            double[] xref = new double[3];
            double[] yref = new double[3];

            // Fewer than three points cannot fix six coefficients, so null is returned rather than
            // an empty list.
            if (pointnum < 3) return null;

            if (pointnum == 3)
            {
                for (i = 0; i < pointnum; i++)
                {
                    ms[i] = SamplePoint[i][0];
                    ns[i] = SamplePoint[i][1];
                    xref[i] = ReferencePoint[i][0];
                    yref[i] = ReferencePoint[i][1];
                }
            }
            else if (pointnum > 3)
            {
                for (i = 0; i < 3; i++)
                {
                    ms[i] = 0.0;
                    ns[i] = 0.0;
                    xref[i] = 0.0;
                    yref[i] = 0.0;
                }

                // Sums m, n, x, y, m², mn, n², mx, nx, my and ny over all points; ReferencePoint
                // needs at least as many entries as SamplePoint.
                for (i = 0; i < pointnum; i++)
                {
                    ms[2] += SamplePoint[i][0];
                    ns[2] += SamplePoint[i][1];
                    xref[2] += ReferencePoint[i][0];
                    yref[2] += ReferencePoint[i][1];
                    ms[0] += (double)SamplePoint[i][0] * (double)SamplePoint[i][0];
                    ms[1] += (double)SamplePoint[i][0] * (double)SamplePoint[i][1];
                    // Σmn is needed in both of the first two normal equations, so it is mirrored
                    // into ns[0].
                    ns[0] = ms[1];
                    ns[1] += (double)SamplePoint[i][1] * (double)SamplePoint[i][1];
                    xref[0] += (double)SamplePoint[i][0] * (double)ReferencePoint[i][0];
                    xref[1] += (double)SamplePoint[i][1] * (double)ReferencePoint[i][0];
                    yref[0] += (double)SamplePoint[i][0] * (double)ReferencePoint[i][1];
                    yref[1] += (double)SamplePoint[i][1] * (double)ReferencePoint[i][1];
                }
                // Dividing the first normal equation by Σm and the second by Σn turns each into a
                // row of the form x = A*m + B*n + C. These divisions must run before the index-2
                // sums become means below, and a zero Σm or Σn gives infinite or NaN results.
                ms[0] = ms[0] / ms[2];
                ms[1] = ms[1] / ns[2];
                ns[0] = ns[0] / ms[2];
                ns[1] = ns[1] / ns[2];
                xref[0] = xref[0] / ms[2];
                xref[1] = xref[1] / ns[2];
                yref[0] = yref[0] / ms[2];
                yref[1] = yref[1] / ns[2];
                ms[2] = ms[2] / pointnum;
                ns[2] = ns[2] / pointnum;
                xref[2] = xref[2] / pointnum;
                yref[2] = yref[2] / pointnum;
            }
            // For example, samples (0,0),(1,0),(0,1) mapped to references (10,20),(12,20),(10,23)
            // give det = 1 and coefficients 2, 0, 10, 0, 3, 20. Collinear points make det zero,
            // and the double division then yields infinity or NaN instead of throwing.
            det = (ms[0] - ms[2]) * (ns[1] - ns[2]) - (ms[1] - ms[2]) * (ns[0] - ns[2]);
            coefficients.Add(((xref[0] - xref[2]) * (ns[1] - ns[2]) - (xref[1] - xref[2]) * (ns[0] - ns[2])) / det);     // 0 Ax
            coefficients.Add(((xref[1] - xref[2]) * (ms[0] - ms[2]) - (xref[0] - xref[2]) * (ms[1] - ms[2])) / det);     // 1 Bx
            coefficients.Add((ns[0] * (ms[2] * xref[1] - ms[1] * xref[2]) + ns[1] * (ms[0] * xref[2] - ms[2] * xref[0]) + ns[2] * (ms[1] * xref[0] - ms[0] * xref[1])) / det);     // 2 Cx
            coefficients.Add(((yref[0] - yref[2]) * (ns[1] - ns[2]) - (yref[1] - yref[2]) * (ns[0] - ns[2])) / det);     // 3 Ay
            coefficients.Add(((yref[1] - yref[2]) * (ms[0] - ms[2]) - (yref[0] - yref[2]) * (ms[1] - ms[2])) / det);     // 4 By
            coefficients.Add((ns[0] * (ms[2] * yref[1] - ms[1] * yref[2]) + ns[1] * (ms[0] * yref[2] - ms[2] * yref[0]) + ns[2] * (ms[1] * yref[0] - ms[0] * yref[1])) / det);     // 5 Cy
            
            return coefficients;
        }
    }
}
