/*
 * Exposes one shared LiteDatabase that repositories receive at construction.
 */
using LiteDB;

namespace dalvaLin.PrinterDataCollector.Infra.Data.Common;

public interface ILiteDbContext
{
    LiteDatabase Database { get; }
}
