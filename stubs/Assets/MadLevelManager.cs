// Stand-in for the MadLevelManager third-party asset (a level-loading package): src/Projecteur.cs only
// imports its namespace and uses nothing from it.
namespace MadLevelManager
{
    internal class MadLevelManagerPlaceholder
    {
    }
}
