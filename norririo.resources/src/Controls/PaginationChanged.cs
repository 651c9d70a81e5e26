/*
 * Parameterless delegate, so handlers get no sender or page details.
 */
namespace norririo.resources.Controls
{
    public delegate void PaginationChanged();
}
