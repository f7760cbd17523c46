/// <summary>
/// Something that holds weapons; a weapon in use calls it back for each shot.
/// </summary>
public interface IWeaponHolder
{
    IWeapon CurrentWeapon();

    void ChangeWeapon(IWeapon weapon);

    void AddWeapon(IWeapon weapon);

    void Recoil(IWeapon weapon);

    void Damage(IWeapon weapon);

    void Reload(IWeapon weapon);
}
