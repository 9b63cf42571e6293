/*
 * Thrown when a requested change breaks one of the engine's rules.
 */
using System;

namespace GaiaDrawingEnginee
{
    public class DrawingEngineeException : Exception
    {
        public DrawingEngineeException(string message) : base(message) { }
    }
}
