/*
 * Something whose weapon data, a WeaponInfo row, can be read.
 */
using Jalrinor.Excel;

public interface IWeapon
{
    WeaponInfo GetWeaponInfo();
}
