// Stand-in for DNN's access levels.
namespace DotNetNuke.Security
{
    public enum SecurityAccessLevel
    {
        Anonymous = -2,
        View = 0,
        Edit = 1
    }
}
