#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System.Xml;
using System.Xml.Serialization;
using YAUTLFPSG.Screen;

#endregion

namespace YAUTLFPSG.Tetrominoes
{

    #region Generator-Classes

    #region Generator

    /// <summary>
    /// The base class of a Tetromino Generator.
    /// 
    /// contains:
    ///  1. The List of allowed Tetrominoes.
    ///  2. The next Tetromino that is to be spawned.
    ///  3. The current Tetromino (that is to be spawned as well, but next is shown in the Status Bar)
    /// 
    /// Can be derived off-the-shelf to create a different Tetromino Sequence.
    /// </summary>
    [XmlInclude(typeof(Generator.Ordered))]
    [XmlInclude(typeof(Generator.Statistical))]
    [XmlInclude(typeof(Generator.Random))]
    public abstract class Generator
    {
        /// <summary>
        /// A list of TetrominoShapes.
        /// </summary>
        private List<TetrominoShape> _oList = new List<TetrominoShape>();


        /// <summary>
        /// A list of TetrominoColors.
        /// </summary>
        private List<Color> _oListColors = new List<Color>();

        /// <summary>
        /// Subclasses redeclare this element name on their overrides, so the XML serializer writes
        /// one "List" element.
        /// </summary>
        [XmlElement("List")]
        public abstract List<TetrominoShape> List
        {
            get;
            set;
        }

        public abstract List<Color> ListColors
        {
            get;
            set;
        }
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected Generator()
        {

        }

        /// <summary>
        /// Takes the current Tetromino- and Color-Data, then expires them and sets the current-pointer one up.
        /// </summary>
        /// <returns>Returns an array of booleans that depict the next Tetromino.</returns>
        public abstract bool[,] TakeNextTetromino();

        /// <summary>
        /// The current Tetromino-Data. This was the one spawned, when TakeNextTetromino() was called.
        /// </summary>
        public abstract bool[,] CurrentTetromino
        {
            get;
        }

        /// <summary>
        /// The next Tetromino-Data. This defines the next Tetromino that is to be spawned.
        /// </summary>
        public abstract bool[,] NextTetromino
        {
            get;
        }

        /// <summary>
        /// The current Tetromino's color.
        /// </summary>
        public abstract Color CurrentColor
        {
            get;
        }

        /// <summary>
        /// The next' Tetromino's color.
        /// </summary>
        public abstract Color NextColor
        {
            get;
        }

        #endregion

        #region Statistical

        /// <summary>
        /// Defines a Tetromino-Generator that uses a list of Tetromino- and a list of Probability-Data to create a semi-random Tetromino-sequence.
        /// 
        /// This is not a 7bag-generator.
        /// </summary>
        public class Statistical : Generator
        {
            /// <summary>
            /// The list of probabilities. Should speak for themselves.
            /// </summary>
            private List<double> _oProbabilities = new List<double>();

            /// <summary>
            /// A random generator.
            /// </summary>
            private System.Random _oRandomize = new System.Random();

            /// <summary>
            /// The next Tetromino.
            /// </summary>
            private bool[,] _oNextTetromino = Tetromino.BasicShapes.J;

            /// <summary>
            /// The current Tetromino.
            /// </summary>
            private bool[,] _oCurrentTetromino = Tetromino.BasicShapes.J;

            /// <summary>
            /// The color of the current Tetromino.
            /// </summary>
            private Color _oCurrentColor = Color.White;

            /// <summary>
            /// The color of the next Tetromino.
            /// </summary>
            private Color _oNextColor = Color.White;

            /// <summary>
            /// SUM[ Probabilities ]
            /// </summary>
            private double _dProbabilityMax = 1;

            /// <summary>
            /// Constructs the statistical tetromino generator.
            /// </summary>
            public Statistical()
            {
                _oList = new List<TetrominoShape>();
                _oListColors = new List<Color>();
                _oProbabilities = new List<double>();

                _oNextTetromino = Tetromino.BasicShapes.J;
                _oCurrentTetromino = Tetromino.BasicShapes.J;
            }

            /// <summary>
            /// Constructs the statistical tetromino generator with a given list and probability data set.
            /// </summary>
            /// <param name="oNewList">The newly set list.</param>
            /// <param name="oNewProbabilities">The newly set propabilities.</param>
            /// <param name="oNewListColors">The newly set list of color.</param>
            public Statistical(List<TetrominoShape> oNewList, List<double> oNewProbabilities, List<Color> oNewListColors)
            {
                _oList = oNewList;
                _oProbabilities = oNewProbabilities;
                _oListColors = oNewListColors;

                Initialize();
            }

            /// <summary>
            /// Recomputes the probability sum over only the indices present in both lists, so extra
            /// shapes or extra probabilities are ignored. It then takes twice, so that both current
            /// and next hold freshly rolled values instead of the defaults.
            /// </summary>
            private void Initialize()
            {
                _dProbabilityMax = 0;
                for (int i = 0; i < Math.Min(_oList.Count, _oProbabilities.Count); i++)
                {
                    _dProbabilityMax += _oProbabilities[i];
                }


                // The first take moves the stale next into current. The second one pushes a rolled
                // piece into current and rolls a new next.
                TakeNextTetromino();
                TakeNextTetromino();
            }

            [XmlElement("List")]
            public override List<TetrominoShape> List
            {
                get
                {
                    return _oList;
                }
                // Each list setter re-runs Initialize. During XML deserialization every property
                // assignment rerolls current and next and recomputes the sum from whichever lists
                // are set so far.
                set
                {
                    _oList = value;
                    Initialize();
                }
            }

            public override List<Color> ListColors
            {
                get
                {
                    return _oListColors;
                }
                set
                {
                    _oListColors = value;
                    Initialize();
                }
            }

            [XmlElement("Probabilities")]
            public List<double> Probabilities
            {
                get
                {
                    return _oProbabilities;
                }
                set
                {
                    _oProbabilities = value;
                    Initialize();
                }
            }

            public override bool[,] CurrentTetromino
            {
                get
                {
                    return _oCurrentTetromino;
                }
            }

            public override bool[,] NextTetromino
            {
                get
                {
                    return _oNextTetromino;
                }
            }

            public override Color CurrentColor
            {
                get
                {
                    return _oCurrentColor;
                }
            }

            public override Color NextColor
            {
                get
                {
                    return _oNextColor;
                }
            }

            /// <summary>
            /// Promotes next to current, then rolls a new next. Example: probabilities 1, 3 give a
            /// sum of 4. A roll of 0.5 picks index 0, and a roll of 2.7 picks index 1 because 3+1
            /// &gt;= 2.7.
            /// </summary>
            public override bool[,] TakeNextTetromino()
            {
                _oCurrentTetromino = _oNextTetromino;
                _oCurrentColor = _oNextColor;

                // gen. random number.
                double RND = _oRandomize.NextDouble() * _dProbabilityMax;

                double dSum = 0;

                // then determine the next Tetromino...
                for (int i = 0; i < Math.Min(_oList.Count, _oProbabilities.Count); i++)
                {
                    // If no entry matches, for example because the lists are empty, next keeps its
                    // previous shape and color.
                    if (_oProbabilities[i] + dSum >= RND)
                    {
                        // The modulo lets a shorter color list repeat across shapes. An empty
                        // color list throws here.
                        _oNextColor = _oListColors[i % _oListColors.Count];
                        _oNextTetromino = _oList[i].BoolData;
                        break;
                    }
                    dSum += _oProbabilities[i];
                }



                return _oCurrentTetromino;

            }

        }

        #endregion

        #region Ordered

        /// <summary>
        /// Defines a tetromino-generator that produces a static loop of given tetrominoes.
        /// </summary>
        public class Ordered : Generator
        {
            /// <summary>
            /// The current position in the list.
            /// </summary>
            int _iCurrentPosition = -1;

            /// <summary>
            /// Builds the ordered tetromino-generator.
            /// </summary>
            public Ordered()
            {
                _oList = new List<TetrominoShape>();
                _oListColors = new List<Color>();
            }

            /// <summary>
            /// Builds the tetromino-generator with the given list of shapes and colors.
            /// </summary>
            /// <param name="oNewList">The newly set list.</param>
            /// <param name="oNewColorList">The newly set color list.</param>
            public Ordered(List<TetrominoShape> oNewList, List<Color> oNewColorList)
            {
                // This constructor does not take a piece, unlike the other generators. The loop
                // starts at the first take.
                _oList = oNewList;
                _oListColors = oNewColorList;
            }

            [XmlElement("List")]
            public override List<TetrominoShape> List
            {
                get
                {
                    return _oList;
                }
                set
                {
                    _oList = value;
                    // Assigning either list restarts the loop at index 0. The next take then moves
                    // to index 1, not 0.
                    _iCurrentPosition = 0;
                }
            }

            public override List<Color> ListColors
            {
                get
                {
                    return _oListColors;
                }
                set
                {
                    _oListColors = value;
                    _iCurrentPosition = 0;
                }
            }

            /// <summary>
            /// Gets the currently used position in the list.
            /// </summary>
            /// <remarks>
            /// Can be useful when jumping into the generated list or finding out at what point of the loop the generator is currently loacted at.
            /// Visible only internally (Not to the XML-Serializer)
            /// </remarks>
            [XmlIgnore]
            public int CurrentPosition
            {
                get
                {
                    return _iCurrentPosition;
                }
            }

            public override bool[,] CurrentTetromino
            {
                get
                {
                    // The modulo keeps the index inside the list if the list has shrunk since the
                    // position was advanced. An empty list throws.
                    return _oList[_iCurrentPosition % _oList.Count].BoolData;
                }
            }

            public override bool[,] NextTetromino
            {
                get
                {
                    return _oList[(_iCurrentPosition + 1) % _oList.Count].BoolData;
                }
            }

            public override Color CurrentColor
            {
                get
                {
                    // Colors cycle independently by modulo, so a color list shorter than the shape
                    // list repeats its colors.
                    return _oListColors[_iCurrentPosition % _oListColors.Count];
                }
            }

            public override Color NextColor
            {
                get
                {
                    return _oListColors[(_iCurrentPosition + 1) % _oListColors.Count];
                }
            }

            /// <summary>
            /// Advances one step and wraps to 0 past the end. Example: with 3 shapes the positions
            /// run 0,1,2,0. Current and next are computed from the position, so nothing else is
            /// stored.
            /// </summary>
            public override bool[,] TakeNextTetromino()
            {
                _iCurrentPosition++;
                if (_iCurrentPosition >= _oList.Count)
                {
                    _iCurrentPosition = 0;
                }

                return _oList[_iCurrentPosition % _oList.Count].BoolData;
            }
        }
        #endregion

        #region Random

        /// <summary>
        /// Defines the totally random calling instance.
        /// </summary>
        public class Random : Generator
        {
            /// <summary>
            /// A random number calling instance.
            /// </summary>
            System.Random _oRandomize = new System.Random();

            /// <summary>
            /// The next Tetromino.
            /// </summary>
            private bool[,] _oNextTetromino = Tetromino.BasicShapes.J;

            /// <summary>
            /// The current Tetromino.
            /// </summary>
            private bool[,] _oCurrentTetromino = Tetromino.BasicShapes.J;

            /// <summary>
            /// The current Tetromino's color.
            /// </summary>
            private Color _oCurrentColor = Color.White;

            /// <summary>
            /// The next Tetromino's color.
            /// </summary>
            private Color _oNextColor = Color.White;
            
            /// <summary>
            /// Makes a new, random tetromino-generator by creating the lists empty and filling the next/current pointers (Tetromino/Color) with tetrominoes and default color.
            /// </summary>
            public Random()
            {
                _oList = new List<TetrominoShape>();
                _oNextTetromino = Tetromino.BasicShapes.J;
                _oCurrentTetromino = Tetromino.BasicShapes.J;
                _oListColors = new List<Color>();
                _oNextColor = Color.White;
                _oCurrentColor = Color.White;
            }

            /// <summary>
            /// Makes a new, random tetromino-generator by assigning the newly given lists (shape AND color) and filling the next/current pointers (Tetromino/Color).
            /// </summary>
            /// <param name="oNewList">The newly set list.</param>
            /// <param name="oNewColorList">The newly set color list.</param>
            public Random(List<TetrominoShape> oNewList, List<Color> oNewColorList)
            {
                _oList = oNewList;
                _oListColors = oNewColorList;
                Initialize();
            }

            /// <summary>
            /// Takes twice so that current and next both hold random draws instead of the J/white
            /// defaults. A list setter may run before the other list is filled, as in
            /// deserialization; the draws then wait for the setter that completes the pair.
            /// </summary>
            private void Initialize()
            {
                if (_oList.Count > 0 && _oListColors.Count > 0)
                {
                    TakeNextTetromino();
                    TakeNextTetromino();
                }
            }

            [XmlElement("List")]
            public override List<TetrominoShape> List
            {
                get
                {
                    return _oList;
                }
                set
                {
                    _oList = value;
                    Initialize();
                }
            }

            public override List<Color> ListColors
            {
                get
                {
                    return _oListColors;
                }
                set
                {
                    _oListColors = value;
                    Initialize();
                }
            }

            public override bool[,] CurrentTetromino
            {
                get
                {
                    return _oCurrentTetromino;
                }
            }

            public override bool[,] NextTetromino
            {
                get
                {
                    return _oNextTetromino;
                }
            }


            public override Color CurrentColor
            {
                get
                {
                    return _oCurrentColor;
                }
            }

            public override Color NextColor
            {
                get
                {
                    return _oNextColor;
                }
            }


            /// <summary>
            /// Picks each next shape uniformly with no memory, so repeats are possible. The color
            /// index follows the shape index, wrapped by the color list's length.
            /// </summary>
            public override bool[,] TakeNextTetromino()
            {
                _oCurrentTetromino = _oNextTetromino;
                _oCurrentColor = _oNextColor;

                // gen. random number.
                int i = _oRandomize.Next(0, _oList.Count);

                _oNextTetromino = _oList[i].BoolData;
                _oNextColor = _oListColors[i % _oListColors.Count];

                return _oCurrentTetromino;

            }
        }
        #endregion
    }

    #endregion
}
