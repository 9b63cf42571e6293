using System.Collections.Generic;
using UnityEngine;

namespace GaiaDrawingEnginee
{
    public class GaiaRoom
    {
        public string GUID { get; set; }

        /// <summary>
        /// Corners of the floor, in order, on the x/z plane.
        /// </summary>
        public List<Vector2> Outline { get; set; } = new List<Vector2>();
    }
}
