/*
 * Appends a time given in seconds or nanoseconds as milliseconds with three decimals, building the
 * text from one truncated integer.
 */
using System.Text;

namespace EVRILIA
{
    public static class StringBuilderExtention
    {
        public static StringBuilder AddMsecFromSec(this StringBuilder sb, float tm)
        {
            // Scales to ten-thousandths of a millisecond and truncates; e.g. 0.0123456 s gives
            // 123456, written as 12 then digits 3, 4, 5: "12.345".
            int temp = (int)(tm * 1000.0f * GetPow10(4));

            sb.Append(temp / GetPow10(4));
            sb.Append('.');

            for (int i = 1; i < 4; ++i)
            {
                int w = (temp / GetPow10(4 - i)) % 10;
                sb.Append(w);
            }

            return sb;
        }
        public static StringBuilder AddMsecFromNanosec(this StringBuilder sb, long nanosec)
        {
            float tm = nanosec / (float)1e9;
            return sb.AddMsecFromSec(tm);
        }
        static int GetPow10(int p)
        {
            int result = 1;
            for (int i = 0; i < p; ++i)
            {
                result *= 10;
            }
            return result;
        }
    }
}
