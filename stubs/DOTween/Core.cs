// Stands in for DOTween's getter/setter delegate types (DG.Tweening.Core), named by the project's DelegateFactory.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
