/*
 * Extends the pick entity with a lazily resolved link to its kept-beer record and a date-range
 * query over BalanceDate.
 */
using System;
using cylerel.cache;
using cylerel.dal;
using cylerel.galbezo.dal.built;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [CacheAttribute]
    public class OpPickBeerEx : OpPickBeer<OpPickBeerEx>
    {
        private OpKeepBeerEx _KeepBeer;

        public OpPickBeerEx()
        { }

        public OpKeepBeerEx KeepBeer
        {
            get
            {
                // The resolved record is kept in _KeepBeer, so the cache and the database are
                // consulted only on the first read.
                if (_KeepBeer == null)
                {
                    _KeepBeer = new OpKeepBeerEx().GetCache(_KeepBeerID);

                    // On a cache miss a fresh object keyed by _KeepBeerID is built. It is loaded
                    // only if Exist reports a row; otherwise it is returned with just ID set, so
                    // the getter never returns null.
                    if (_KeepBeer == null)
                    {
                        _KeepBeer = new OpKeepBeerEx();
                        _KeepBeer.ID = _KeepBeerID;

                        if (_KeepBeer.Exist())
                        {
                            _KeepBeer.Load();
                        }
                    }
                }

                return _KeepBeer;
            }
            set
            {
            }
        }
		
		 public OpPickBeerEx[] PickBeer_GetAll(DateTime start, DateTime end)
        {
            // Dates are passed as zero-padded yyyy-MM-dd text, so text order matches date order,
            // e.g. 2024-01-09 sorts before 2024-01-10.
            var param = new SqlDescribe("BalanceDate", CompareOperator.Between,
                start.ToString(("yyyy-MM-dd")), end.ToString(("yyyy-MM-dd")));

            return this.LoadByDescribe(param);
        }
    }
}
