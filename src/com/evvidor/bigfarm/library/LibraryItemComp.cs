/*
 * Sorts library items in ascending order of can_gift; items with equal values compare as equal.
 */
using System.Collections.Generic;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using UnityEngine;

namespace com.evvidor.bigfarm.library
{
    public class LibraryItemComp : IComparer<LibraryItem>
    {
        public LibraryItemComp()
        {
        }

        public int Compare(LibraryItem a, LibraryItem b)
        {
            if (a.can_gift > b.can_gift)
            {
                return 1;
            }

            if (a.can_gift < b.can_gift)
            {
                return -1;
            }

            return 0;
        }
    }
}
