/*
 * Keeps BlockSerial entries in the "BlockSerial" LiteDB collection. The async methods contain no
 * await, so the database work finishes before the task is returned. Failures come back as the raw
 * caught exception inside the Result, not wrapped. RemoveAll lets its exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LiteDB;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;
using dalvaLin.Workstation.Infra.Data.Common;
using dalvaLin.Infra.Results;

namespace dalvaLin.Workstation.Infra.Data
{
    public class SerialBlockRepository : ISerialBlockRepository
    {
        private readonly LiteDatabase _liteDb;
        public SerialBlockRepository(ILiteDbContext liteDbContext)
        {
            _liteDb = liteDbContext.Database;
        }

        public async Task<Result<Exception, BlockSerial>> AddAsync(BlockSerial blockSerial)
        {
            Result<Exception, BlockSerial> result;

            try
            {
                _liteDb.GetCollection<BlockSerial>("BlockSerial").Insert(blockSerial);
                // The stored instance itself becomes the success value.
                result = blockSerial;
            }
            catch (System.Exception ex)
            {
                result = ex;
            }

            return result;
        }


        public async Task<Result<Exception, IEnumerable<BlockSerial>>> GetAllAsync()
        {
            Result<Exception, IEnumerable<BlockSerial>> result;
            try
            {
                // ToList runs the query now, so read errors are caught here and not later during
                // enumeration.
                result = _liteDb.GetCollection<BlockSerial>("BlockSerial").FindAll().ToList();
            }
            catch (System.Exception ex)
            {
                result = ex;
            }
            return result;

        }

        public async Task<Result<Exception, BlockSerial>> GetBySerialAsync(string serial)
        {
            try
            {
                // If several entries share a serial, the first is returned; with no match,
                // FirstOrDefault gives null.
                return _liteDb.GetCollection<BlockSerial>("BlockSerial").Find(s => s.Serial == serial).FirstOrDefault();
            }
            catch (System.Exception ex)
            {
                return ex;
            }

        }

        public void RemoveAll()
        {
            ILiteCollection<BlockSerial> collection = _liteDb.GetCollection<BlockSerial>("BlockSerial");

            // DeleteAll removes every entry and leaves the collection in place.
            collection.DeleteAll();
        }
    }
}
