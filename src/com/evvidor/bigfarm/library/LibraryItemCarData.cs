/*
 * Holds a vehicle's four direction image urls, its engine code, the cargo it can carry and its
 * recipes, all filled from an XML node by parseFromXMLNode. getUrlByDirection turns a direction
 * number into one of the image fields, and GetRecipe looks up a parsed recipe by id.
 * availableTrips starts empty and nothing here adds to it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using EcoFarm.Data;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.library
{
    public class LibraryItemCarData
    {
        public LibraryItemCarData()
        {
            this.availableCargo = new Vector<CargoVO>(new CargoVO[0]);
            this.availableTrips = new Vector<TripVO>(new TripVO[0]);
            this.Recipes = new List<RecipeNew>();
            return;
        }

        /// <summary>
        /// Maps 0 to NW, 1 to NE, 2 to SE and 3 to SW. Any other number returns null, as does a
        /// direction whose attribute was absent.
        /// </summary>
        public string getUrlByDirection(int direction)
        {
            switch (direction)
            {
                case 0:
                {
                    return this.urlNW;
                }
                case 1:
                {
                    return this.urlNE;
                }
                case 2:
                {
                    return this.urlSE;
                }
                case 3:
                {
                    return this.urlSW;
                }
            }
            return null;
        }
        public LibraryItemCarData parseFromXMLNode(XmlNode node)
        {
            if (node.Attributes["urlNW"] != null)
            {
                this.urlNW = node.Attributes["urlNW"].Value;
            }
            if (node.Attributes["urlNE"] != null)
            {
                this.urlNE = node.Attributes["urlNE"].Value;
            }
            if (node.Attributes["urlSE"] != null)
            {
                this.urlSE = node.Attributes["urlSE"].Value;
            }
            if (node.Attributes["urlSW"] != null)
            {
                this.urlSW = node.Attributes["urlSW"].Value;
            }
            // Meant to be compared with the ENGINE_ constants below. It stays 0 when the attribute
            // is absent.
            if (node.Attributes["engine"] != null)
            {
                this.engine = int.Parse(node.Attributes["engine"].Value);
            }

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "cargo")
                {
                    var cargo = new CargoVO();
                    cargo.parseFromXMLNode(child);
                    // push is given a one-element array holding the parsed cargo.
                    this.availableCargo.push(new CargoVO[] { cargo });
                }
                else
                {
                    if (child.Name == "recipe")
                    {
                        var recipe = RecipeNew.Factory(child);
                        this.Recipes.Add(recipe);
                        continue;
                    }
                    // Children other than cargo and recipe are logged as errors and otherwise
                    // ignored.
                    Debug.LogError("Unknown carData node " + child.Name);
                }
            }

            return this;
        }

        public RecipeNew GetRecipe(int id)
        {
            // Ids of zero or below never match. Otherwise the first recipe with an equal Id is
            // returned, or null if none matches.
            if (id <= 0)
                return null;

            foreach (var rec in this.Recipes)
            {
                if (rec.Id == id)
                    return rec;
            }
            return null;
        }

        public Vector<CargoVO> availableCargo;

        public Vector<TripVO> availableTrips;

        /// <summary>
        /// Only the reference is readonly; recipes are still added to the list during parsing.
        /// </summary>
        public readonly List<RecipeNew> Recipes;

        public string urlNW;

        public string urlNE;

        public string urlSE;

        public string urlSW;

        public int engine;

        public const int ENGINE_PETROL = 1;

        public const int ENGINE_DIESEL = 2;

        public const int ENGINE_ELECTRO = 3;

        public const int ENGINE_YACHT = 4;

        public const int ENGINE_FISHBOAT = 5;

        public const int ENGINE_CRUISELINER = 6;

        public const int ENGINE_SCIENCEBOAT = 7;
    }
}
