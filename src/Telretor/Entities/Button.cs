namespace Telretor.Entities
{
    /// <summary>
    /// A pressable node; its look is the Image on its GameObject.
    /// </summary>
    public class Button : Node
    {
    }
}
