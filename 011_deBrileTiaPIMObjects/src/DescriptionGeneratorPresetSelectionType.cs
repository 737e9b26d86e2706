/*
 * Two values, Random (0) and RoundRobin (1), for preset selection.
 */
namespace de.BrileTia.PIM.Objects
{
    public enum DescriptionGeneratorPresetSelectionType
    {
        Random,
        RoundRobin
    }
}
