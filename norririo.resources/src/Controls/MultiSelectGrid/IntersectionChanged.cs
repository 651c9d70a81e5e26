/*
 * Parameterless delegate, so handlers get no sender or change details.
 */
namespace norririo.resources.Controls.MultiSelectGrid
{
    public delegate void IntersectionsChanged();
}
