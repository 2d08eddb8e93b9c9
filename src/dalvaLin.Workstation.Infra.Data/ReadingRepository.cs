/*
 * Stores readings in the "Readings" LiteDB collection and supports removing them by age. Add,
 * GetAll and GetAllByDaysOld return failures as RepositoryException inside a Result. Remove,
 * RemoveByDaysOld and RemoveAll do not catch, so their exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Data;
using dalvaLin.Workstation.Domain.Exceptions;
using dalvaLin.Workstation.Domain.Readings;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Infra.Data.Common;

namespace dalvaLin.Workstation.Infra.Data
{
    public class ReadingRepository : IReadingRepository
    {
        private LiteDatabase _liteDb;

        public ReadingRepository(ILiteDbContext liteDbContext)
        {
            _liteDb = liteDbContext.Database;
        }


        public Result<Exception, Reading> Add(Reading reading)
        {
            try
            {
                _liteDb.GetCollection<Reading>("Readings").Insert(reading);
                // The caller gets back the same instance it passed in.
                return reading;
            }
            catch (Exception ex)
            {
                return new RepositoryException($"Failed to add: {reading} to database", ex);
            }
        }

        public Result<Exception, IEnumerable<Reading>> GetAll()
        {
            try
            {
                return _liteDb.GetCollection<Reading>("Readings").FindAll().ToList();
            }
            catch (Exception ex)
            {
                return new RepositoryException("Failed to get all readings from database", ex);
            }
        }

        public Result<Exception, IEnumerable<Reading>> GetAllByDaysOld(int daysOld)
        {

            try
            {
                ILiteQueryable<Reading> liteQueryable = _liteDb.GetCollection<Reading>("Readings").Query();

                // A reading matches once daysOld days have passed since collection. With daysOld
                // 30, one collected 40 days ago gives a time 10 days in the past and is included.
                // One collected 10 days ago gives a time 20 days ahead and is left out. ToArray
                // runs the query here, inside the try.
                return liteQueryable.Where(x => x.DateCollected.AddDays(daysOld) <= DateTime.Now).ToArray();
            }
            catch (Exception ex)
            {
                return new RepositoryException($"Failed to get all readings from database that are older than {daysOld} days old", ex);
            }
        }

        public void RemoveByDaysOld(int daysOld)
        {
            // The age filter is done by GetAllByDaysOld, and each match is then deleted one at a
            // time through Remove.
            Result<Exception, IEnumerable<Reading>> readings = GetAllByDaysOld(daysOld);
            foreach (Reading reading in readings.Success)
            {
                Remove(reading);
            }
        }


        public void Remove(Reading reading)
        {
            ILiteCollection<Reading> collection = _liteDb.GetCollection<Reading>("Readings");
            // The lookup is by Id only, so a Reading whose other fields differ from the stored one
            // is still removed.
            Reading exisiting = collection.FindOne(r => r.Id == reading.Id);

            // An Id with no stored record is ignored rather than reported.
            if (exisiting != null)
            {
                collection.Delete(exisiting.Id);
            }

        }

        public void RemoveAll()
        {
            ILiteCollection<Reading> collection = _liteDb.GetCollection<Reading>("Readings");
            // Empties the collection but keeps the collection itself.
            collection.DeleteAll();
        }
    }
}
