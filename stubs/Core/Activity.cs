// Stand-in for BR.Core.Activity of the host program's Core.dll: the host creates each activity,
// sets its properties and calls Execute.
namespace BR.Core
{
    public abstract class Activity
    {
        public abstract void Execute(int? optionID);
    }
}
