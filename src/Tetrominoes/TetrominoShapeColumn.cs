/*
 * Holds one column of a shape as a list of flags, which the Data setter can replace.
 */
using System.Collections.Generic;

namespace YAUTLFPSG.Tetrominoes
{
    public class TetrominoShapeColumn
    {
        private List<bool> _oColumn = new List<bool>();
        public List<bool> Data
        {
            get { return _oColumn; }
            set { _oColumn = value; }
        }
        
        public TetrominoShapeColumn()
        {
        }

    }
}
