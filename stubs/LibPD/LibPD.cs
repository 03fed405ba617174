/*
 * Stand-in for libpd's C# binding (LibPDBinding.LibPD): no Pure Data patch runs here, so each
 * message sent to a Pd receiver is printed as Pd's print would show it there, "receiver: value".
 * A float that repeats the message printed just before it is left out, so a ball at rest does not
 * flood the output.
 */
using System;
using System.Globalization;
using System.Linq;

namespace LibPDBinding
{
    public static class LibPD
    {
        static string last;

        public static void SendBang(string recv) => Print(recv + ": bang");

        public static void SendFloat(string recv, float x)
        {
            if (recv + ": " + Format(x) != last) Print(recv + ": " + Format(x));
        }

        public static void SendList(string recv, float[] args) => Print(recv + ": " + string.Join(" ", args.Select(Format)));

        static string Format(float x) => x.ToString("G6", CultureInfo.InvariantCulture);

        static void Print(string message) => Console.WriteLine(last = message);
    }
}
