/*
 * Holds a tetromino's cells as a list of boolean columns and converts to and from a bool[,] whose
 * first index is the column and second the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace YAUTLFPSG.Tetrominoes
{
    public class TetrominoShape
    {
        private List<TetrominoShapeColumn> _oData = new List<TetrominoShapeColumn>();

        public TetrominoShape()
        {
            this._oData = new List<TetrominoShapeColumn>();
        }

        /// <summary>
        /// Copies column by column, so Data[x].Data[y] equals oBoolData[x, y].
        /// </summary>
        public TetrominoShape(bool[,] oBoolData)
        {
            // inflate
            this._oData = new List<TetrominoShapeColumn>();
            for (int iX = 0; iX < oBoolData.GetLength(0); iX++)
            {
                this._oData.Add(new TetrominoShapeColumn());
                for (int iY = 0; iY < oBoolData.GetLength(1); iY++)
                {
                    this._oData[iX].Data.Add(oBoolData[iX, iY]);
                }
            }
        }

        public List<TetrominoShapeColumn> Data
        {
            get { return this._oData; }
            set { this._oData = value; }
        }

        /// <summary>
        /// Builds a new array on each read, so editing it leaves the shape unchanged; the height
        /// comes from column 0, so an empty shape throws.
        /// </summary>
        public bool[,] BoolData
        {
            get
            {
                // deflate
                bool[,] oData = new bool[this._oData.Count, this._oData[0].Data.Count];

                for (int iX = 0; iX < oData.GetLength(0); iX++)
                {
                    for (int iY = 0; iY < oData.GetLength(1); iY++)
                    {
                        oData[iX, iY] = this._oData[iX].Data[iY];
                    }
                }

                return oData;
            }
        }
    }
}
