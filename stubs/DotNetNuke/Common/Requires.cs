// Stand-in for DNN's argument guard.
using System;

namespace DotNetNuke.Common
{
    public static class Requires
    {
        public static void NotNull(object arg)
        {
            if (arg == null) throw new ArgumentNullException();
        }
    }
}
