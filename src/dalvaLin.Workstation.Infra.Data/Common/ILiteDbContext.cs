/*
 * Gives repositories access to one shared LiteDatabase instance.
 */
using LiteDB;

namespace dalvaLin.Workstation.Infra.Data.Common
{
    public  interface ILiteDbContext
    {
        LiteDatabase Database { get; }
    }
}
