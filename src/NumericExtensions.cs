/*
 * Appends an English ordinal suffix to an integer. A tens digit of 1 forces "th", so 11, 12 and 13
 * become 11th, 12th and 13th. Otherwise the last digit decides: 21 gives 21st, 102 gives 102nd and
 * 3 gives 3rd.
 */
using UnityEngine;

public static class NumericExtensions
{
    public static string Ordinal(this int number)
    {
        int lastDigit = number % 10;
        float tensDigit = Mathf.Floor(number / 10f) % 10f;
        if (tensDigit == 1f)
        {
            return (number.ToString() + "th");
        }
        switch (lastDigit)
        {
            case 1:

                return (number.ToString() + "st");

            case 2:
                return (number.ToString() + "nd");

            case 3:
                return (number.ToString() + "rd");
        }
        return (number.ToString() + "th");
    }
}
