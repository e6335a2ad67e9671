namespace Rendario.Applications.Perseus.La.Interfaces
{
    /// <summary>
    /// Enum of immersion media types supported by the imaging systems
    /// </summary>
    public enum ObjectiveImmersion {
        /// <summary>
        /// The objective immersion is air
        /// </summary>
        Air = 0,

        /// <summary>
        /// Objective immersion oil
        /// </summary>
        Oil = 1,

        /// <summary>
        /// Objective immersion water
        /// </summary>
        Water = 2,

        /// <summary>
        /// Objective immersion glycerol
        /// </summary>
        Glycerol = 3,

        /// <summary>
        /// Special (none of the four above)
        /// </summary>
        Special = 4
    }
}
