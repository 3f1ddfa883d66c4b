/// <summary>
/// The kind of a CollidableObject.
/// </summary>
public enum ObjectType { Coin }
