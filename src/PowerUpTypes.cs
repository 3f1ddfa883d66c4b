/// <summary>
/// Boost packs, in the order the store and the boost offer buttons count them.
/// </summary>
public enum PowerUpTypes { DoubleCoin, CoinMagnet, Invincibility, Rocket, All, None }
