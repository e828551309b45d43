using System;
using UnityEngine;

    public class Roots {

        /// <summary>
        /// Coefficients below this size count as zero.
        /// </summary>
        public const float ZERO_EPS = 1.0e-6f;
        public Roots(){}
        /**
         * Solve a Linear equation with Real coefficients:
         * Ax+B=0
         * Not very robust, but since it doesn't get called very often,
         * its not a big deal.
         * @param A Coefficient of x
         * @param B Constant
         * @return The root of the Linear, or 0 when A is zero.
         */
        public static float Linear(float a, float b)
        {
            if(Mathf.Abs(a)>ZERO_EPS)
            {
                return ((-b) / (a));
            }
            return 0;
        }

       
        /**
         * Solve a Quadratic equation with Real coefficients:
         * Ax^2+Bx+C=0
         * @param A Coefficient of x^2
         * @param B Coefficient of x
         * @param C Constant
         * @param X Error: this function cannot cope with NULL pointer.
         *   Array to store the roots of the Quadratic.  In this case, the array will contain between 0 and two roots.
         * @return Number of real roots.
         */
        public static int Quadratic(float a, float b, float c, float[]x)
        {
           //do we have a quadratic ?
           if (Mathf.Abs(a)>ZERO_EPS)
            {
                // The reciprocal is computed once. Example: a=1, b=-3, c=2 gives det=1 and roots 1
                // and 2; x[0] is the smaller root when a>0.
                float a2  = 1.0f/(2.0f*a);
                float det = b*b-4.0F*a*c;

                if (det>0)
                {
                    det = Mathf.Sqrt(det);
                    x[0] = (-b-det)*a2;
                    x[1] = (-b+det)*a2;
                    return 2;
                }
                if (det<0)
                {
                    return 0;
                }
                // When det is exactly zero there is one double root, e.g. a=1, b=-2, c=1 gives
                // x=1.
                x[0] = -b *a2;
                
            } else {
                // This is a Linear, not Quadratic
                x[0] =Linear(b,c);
            }
            return 1;
        }
   }


public class SquareDistance
{
    public static float PointRay(Vector3 point, Vector3 rayO, Vector3 rayD)
    {
        	// The distance is squared to avoid a square root; compare it against squared limits.
        	float dist = Vector3.SqrMagnitude(point - ClosestPoint.PointRay(point,rayO,rayD));
			return dist;
    }


         public static float PointRectangle (Vector2 point,  Rect rect)
        {
            // Each axis adds only the part lying outside the rect, so a point inside gives 0.
            // Example: point (5,1) with x from 0 to 3 and y from 0 to 2 gives 2² = 4.
            float sqrDistanceOutside = 0.0f;

            float temp = rect.xMin - point.x;
            if (temp > 0.0f)
            {
                sqrDistanceOutside = temp*temp;
            }
            else
            {
                temp = point.x - rect.xMax;
                if (temp > 0.0f)
                {
                    sqrDistanceOutside = temp*temp;
                }
            }

            temp = rect.yMin - point.y;
            if (temp > 0.0f)
            {
                sqrDistanceOutside += temp*temp;
            }
            else
            {
                temp = point.y - rect.yMax;
                if (temp > 0.0f)
                {
                    sqrDistanceOutside += temp*temp;
                }
            }

            return sqrDistanceOutside;
        }

   
         public static  float PointSegment (Vector3 point,Vector3 s0,Vector3 s1)
         {
            return Vector3.SqrMagnitude(point - ClosestPoint.PointSegment(point,s0,s1));
         }
}
