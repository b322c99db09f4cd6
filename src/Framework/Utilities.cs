// The namespace MachineLit, MachineReel and ReelRollingUnits import; they call nothing from it.
namespace Framework.Utilities
{
}
