// Stand-in for DOTween, not the library: src/ only names its namespace, and uses nothing in it.
namespace DG.Tweening
{
}
