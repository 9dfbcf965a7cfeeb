/*
 * Evaluates an odd function of x with two approximations joined at |x| = 8: near zero it is a
 * ratio of polynomials in x², and beyond that it is a slowly varying amplitude times a shifted
 * cosine and sine.
 */
using System;

namespace ALSAZO.Math
{
    public class Functions
    {
        public static double BesselJ1(double x)
        {
            double xx, ans, ans1, ans2;
            double y;
            // ax and z are float, so |x| is rounded to single precision, and both the branch test
            // and 8/|x| use that rounded value.
            float ax, z;

            ax = (float)System.Math.Abs(x);

            z = ax;

            if (z < 8.0f)
            {
                y = x * x;
                // The leading x factor makes this branch odd by itself; at x = 0 it gives
                // 0/144725228442 = 0.
                ans1 = x * (72362614232.0
                                + y * (-7895059235.0
                                           + y * (242396853.1
                                                      + y * (-2972611.439
                                                                 + y * (15704.48260
                                                                            + y * (-30.16036606))))));   
                ans2 = 144725228442.0 + y * (2300535178.0
                                                  + y * (18583304.74
                                                             + y * (99447.43394
                                                                        + y * (376.9991397
                                                                                   + y * 1.0))));
                ans = ans1/ans2;
            }
            else
            {
                // The series below are in y = (8/|x|)², which shrinks as |x| grows, and they
                // correct the plain oscillation.
                z = 8.0f / ax;
                y = z * z;
                xx = ax - 2.356194491;
                ans1 = 1.0 + y * (0.183105e-2
                                      + y * (-0.3516396496e-4
                                                 + y * (0.2457520174e-5
                                                            + y * (-0.240337019e-6))));
                ans2 = 0.04687499995 + y * (-0.2002690873e-3
                                                 + y * (0.8449199096e-5
                                                            + y * (-0.88228987e-6
                                                                       + y * 0.105787412e-6)));
                ans = System.Math.Sqrt(0.636619772 / ax) * (System.Math.Cos(xx) * ans1 - z * System.Math.Sin(xx) * ans2);
                // The formula above uses only |x|, so the sign is restored here to keep f(−x) =
                // −f(x).
                if (x < 0.0)
                {
                    ans = -ans;
                }
            }

            return ans;
        }
    }
}
