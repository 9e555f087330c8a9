/*
 * Rotation direction options and the weapon categories shown in the shop.
 */
using UnityEngine;

namespace WeaponDataStorage
{
    public enum RotationType
    {
        None, Clockwise, CounterClockwise,
    }

    public enum WeaponsType
    {
        Kitchen, Ninja, LamberJack, Fortune
    }
}
