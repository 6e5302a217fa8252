using UnityEngine;

/// <summary>
/// Something the menus may offer when it is ready: a gift, a reward, an offer.
/// </summary>
public abstract class IsReadyAble : MonoBehaviour
{
    public abstract bool IsReady();

    public abstract bool CouldBeShow();
}
