/*
 * Holds one column of LevelElement items as a list that starts empty rather than null and can be
 * replaced whole through Data.
 */
using System.Collections.Generic;

namespace YAUTLFPSG.Misc
{
    public class LevelElementColumn
    {
        public List<LevelElement> Data
        {
            get
            {
                return _oColumnElements;
            }
            set
            {
                _oColumnElements = value;
            }
        }

        private List<LevelElement> _oColumnElements = new List<LevelElement>();
    }
}
