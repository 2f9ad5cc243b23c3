/*
 * Marks a property with a slider's minimum, maximum and displayed digit count. An omitted or
 * negative digit count makes the constructor pick one from the width of the range.
 */
using System;
namespace DRARORO
{
    /// <summary>
    /// Property attribute for scrub bar widget
    /// </summary>
    [AttributeUsage( AttributeTargets.Property )]
    public sealed class SliderRangeAttribute : Attribute
    {
        public float mMinValue = 0;
        public float mMaxValue = 100;
        public int mNumDigits = 4;

        public SliderRangeAttribute( float min, float max, int numDigits = -1 )
        {
            mMinValue = min;
            mMaxValue = max;
            // Any count of 0 or more is used as given, including 0.
            if ( numDigits >= 0 ) // manual control of digits to show
            {
                mNumDigits = numDigits;
            }
            else
            {
                // dynamically determine a reasonable number of digits to show
                float delta = Math.Abs( max - min );

                // Below a span of 0.01 the digits come from the decimal text of the bounds: min
                // 0.0001 and max 0.0002 each have four decimals, giving 4 + 1 = 5. A bound whose
                // text has no '.' leaves the earlier value in place.
                if ( delta < 0.01f )
                {
                    // small values, try to show full precision
                    string[] minSplit = min.ToString().Split( '.' );
                    string[] maxSplit = max.ToString().Split( '.' );

                    if ( minSplit.Length == 2 )
                    {
                        mNumDigits = minSplit[1].Length + 1;
                    }
                    if ( maxSplit.Length == 2 )
                    {
                        mNumDigits = Math.Max( maxSplit[1].Length + 1, mNumDigits );
                    }
                }
                else if ( delta <= 1.0f )
                {
                    mNumDigits = 4;
                }
                else if ( delta > 1000 )
                {
                    // Spans over 1000, such as 0 to 5000, show one digit; every other span from
                    // 0.01 upward shows 4.
                    mNumDigits = 1;
                }
                else
                {
                    mNumDigits = 4;
                }
            }
        }

        public float MinValue { get { return mMinValue; } }
        public float MaxValue { get { return mMaxValue; } }
        public int NumDigits { get { return mNumDigits; } }
    }
}
