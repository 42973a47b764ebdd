namespace EcoFarm
{
    /// <summary>
    /// One way of handling the pointer on the field. InputEventManager hands each pointer event to
    /// the current mode when the mode implements the matching EventSystems handler, and calls
    /// Finished on the old mode and Started on the new one when the mode changes.
    /// </summary>
    public interface IInputMode
    {
        void Started();

        void Finished();
    }
}
