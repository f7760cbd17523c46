using Jalrinor.Cs;

public class PlayerCarrier : SingletonScript<PlayerCarrier>
{
}
