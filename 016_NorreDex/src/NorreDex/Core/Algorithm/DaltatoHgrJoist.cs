/*
 * Extends DaltatoHgrJoistIn with public header width, height and size fields and two protected
 * double results, inLoad and inUplift.
 */
using GalraRen;
using GalraRen.Enums;
using NorreDex.Core.Models;
using GalraRen.Models.Nail;

namespace NorreDex.Core.Algorithm
{
    class DaltatoHgrJoist : DaltatoHgrJoistIn
    {

        // Header
        public int headerWidth;
        public int headerHeight;
        public Size headerSize;


        // Result
        protected double inLoad;
        protected double inUplift;
    }
}
