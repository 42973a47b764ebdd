/*
 * Holds every tag rule and decides whether an object may be placed. It also records why the last
 * check failed, as one of the TAG_CAN_PLACE codes plus the tag involved. Rules are checked in the
 * order they were added.
 */
using System.Collections.Generic;
using flash.display;
using UnityEngine;

namespace com.evvidor.bigfarm.field.checkers
{
    public class TagCheckers
    {
        public const int TAG_CAN_PLACE_UNDEFINED = 0;
        public const int TAG_CAN_PLACE_OK = 1;
        public const int TAG_CAN_PLACE_PARTIAL_INTERSECTION = 2;
        public const int TAG_CAN_PLACE_OBJECT_WITH_TAG = 3;
        public const int TAG_CAN_PLACE_TAGGED_SECTOR = 4;

        public const string TAG_NONE = "none";
        public const string TAG_UNIVERSITY = "university";
        public const string TAG_WATER = "water";
        public const string TAG_BEACH = "beach";
        public const string TAG_BIG_BEACH = "big_beach";
        public const string TAG_CITYPARK = "city_park";
        public const string TAG_COAST_A = "coast_a";
        public const string TAG_COAST_B = "coast_b";
        public const string TAG_COAST_C = "coast_c";
        public const string TAG_PORT_A = "port_a";
        public const string TAG_PORT_B = "port_b";
        public const string TAG_PORT_C = "port_c";
        public const string TAG_COAST = "coast";
        public const string TAG_BLOCKED = "blocked";
        
        
        
        private Vector<TagChecker> _checkers;
        private Dictionary<string,System.Object> _checkersByTag;
        
        private int _lastCanPlaceResult;
        private string _lastCanPlaceTag = TAG_NONE;

        public TagCheckers()
        {
            _checkers = new Vector<TagChecker>();
            _checkersByTag = new Dictionary<string, System.Object>();
        }
        /// <summary>
        /// A duplicate tag is logged, but the new checker replaces the old one in the map and is
        /// still appended. Both then take part in canPlaceObject.
        /// </summary>
        public void addChecker(TagChecker sector)
        {
            if(_checkersByTag.ContainsKey(sector.tag))
            {
                Debug.LogError("duplicate sector tag");
            }
            _checkersByTag[sector.tag] = sector;
            this._checkers.push(sector);
        }
        
        public TagChecker getSectorByTag(string tag)
        {
            // An unknown tag makes the dictionary indexer throw.
            return (TagChecker)_checkersByTag[tag];
        }

        public int lastCanPlaceResult
        {
            get => _lastCanPlaceResult;
        }

        public string lastCanPlaceTag
        {
            get => _lastCanPlaceTag;
        }

        /// <summary>
        /// Any rule failing preCheck rejects the object at once. Matching rules are then collected,
        /// stopping at the first match that ignores others. With no match, an object carrying tags
        /// is rejected unless one of them is "none". With matches, each matched tag must be among
        /// the object's tags. For example, an object tagged "beach" inside a "water" mask fails
        /// with TAG_CAN_PLACE_TAGGED_SECTOR and tag "water". An untagged object outside every
        /// sector passes.
        /// </summary>
        public bool canPlaceObject(GameFieldObject gameFieldObject)
        {
            _lastCanPlaceResult = TAG_CAN_PLACE_UNDEFINED;
            _lastCanPlaceTag = TAG_NONE;
            
            var matched = new Vector<TagChecker>();
            foreach(var checker in _checkers.args)
            {
                if(!checker.preCheck(gameFieldObject))
                {
                    _lastCanPlaceResult = TAG_CAN_PLACE_PARTIAL_INTERSECTION;
                    return false;
                }

                if(checker.isObjectIn(gameFieldObject))
                {
                    matched.push(checker);
                    if(checker.ignoreOthers()){
                        break;
                    }
                }
            }

            var tags = gameFieldObject.libraryItem.fieldData.tags;
            if(matched.length == 0)
            {
                if(tags != null && tags.length > 0 && tags.indexOf(TAG_NONE) < 0)
                {
                    _lastCanPlaceResult = TAG_CAN_PLACE_OBJECT_WITH_TAG;
                    // Reports only the object's first tag.
                    _lastCanPlaceTag = tags.args[0] as string;
                    return false;
                }
            }
            else
            {
                foreach(var tagChecker in matched.args)
                {
                    if(tags == null || tags.length == 0 || tags.indexOf(tagChecker.tag) < 0)
                    {
                        _lastCanPlaceResult = TAG_CAN_PLACE_TAGGED_SECTOR;
                        _lastCanPlaceTag = tagChecker.tag;
                        return false;
                    }
                }
            }

            _lastCanPlaceResult = TAG_CAN_PLACE_OK;
            return true;
        }
		
        /// <summary>
        /// Moves each rule's overlay sprite into the given container. Reading sprite creates it on
        /// first use, which is when its color is taken from the palette.
        /// </summary>
        public void showTaggedSectors(DisplayObjectContainer container)
        {
            foreach(var checker in _checkers.args)
            {
                if(checker.sprite.parent != null)
                {
                    checker.sprite.parent.removeChild(checker.sprite);
                }
                container.addChild(checker.sprite);
            }
        }
        
        
    }
}
