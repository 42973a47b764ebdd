/*
 * Read-only recipe record built from an XML node by Factory. The constructor splits the ingredient
 * list into an oil amount and a main cargo. GetProducts can resolve products marked as dynamic
 * into an item and count chosen by the caller.
 */
using System;
using System.Collections.Generic;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using UnityEngine;

namespace EcoFarm.Data {
	public class RecipeNew {

		public int Id {
			get { return _id; }
		}

		public string Group {
			get { return _group; }
		}

		public int Level {
			get { return _level; }
		}

		public int Duration {
			get { return _duration; }
		}

		public bool Disabled {
			get { return _disabled; }
		}

		public List<PriceVO> Ingredients {
			get { return _ingredients; }
		}

		public List<PriceVO> Products {
			get { return _products; }
		}

		public int Oil {
			get { return _oil; }
		}

		public PriceVO MainCargo {
			get { return _mainCargo; }
		}

		private readonly int _id;
		private readonly string _group;
		private readonly int _level;
		private readonly int _duration;
		private readonly bool _disabled;
		
		private readonly List<PriceVO> _ingredients;
		private readonly List<PriceVO> _products;

		private readonly int _oil;
		private readonly PriceVO _mainCargo;

		/// <summary>
		/// ingredients must not be null, because it is iterated here; Factory always passes
		/// non-null lists.
		/// </summary>
		public RecipeNew (int id, string group, int level, int duration, bool disabled, List<PriceVO> ingredients, List<PriceVO> products) {
			_id = id;
			_group = group;
			_level = level;
			_duration = duration;
			_disabled = disabled;
			_ingredients = ingredients;
			_products = products;
			
			foreach (var price in _ingredients) {
				// An item_oil entry sets Oil, and a later one overwrites an earlier one. The first
				// other ingredient becomes MainCargo; any further ones are ignored.
				if (price.item == "item_oil") {
					_oil = (int) price.cnt;
				} else if (_mainCargo == null) {
					_mainCargo = price;
				}
			}
		}

		public List<PriceVO> GetProducts(string dynamicType = "", int dynamicCount = 0) {
				// Without dynamic arguments, the stored list itself is returned, so a caller that
				// edits it changes this recipe.
				if (!string.IsNullOrEmpty(dynamicType) || dynamicCount != 0) {
					List<PriceVO> result = new List<PriceVO>();
					foreach (var price in _products) {
						// Example: a {dynamic} product with count 0, called with type A and count
						// 3, becomes A with count 3. Fixed items and nonzero counts pass through
						// unchanged.
						result.Add(new PriceVO(price.item == "{dynamic}" ? dynamicType : price.item, price.cnt != 0 ? price.cnt : (uint)dynamicCount));
					}
					return result;
				}
				
				return _products;
		}

		public static RecipeNew Factory(System.Xml.XmlNode node) {
			if (node.Attributes == null) {
				throw new ArgumentException("Recipe Attributes is null");
			}
			if (node.Attributes["id"] == null) {
				throw new ArgumentException("Recipe id not specified");
			}

			// A missing attribute collection or id throws ArgumentException. A numeric attribute
			// that is present but cannot be parsed throws from int.Parse.
			var id = int.Parse(node.Attributes["id"].Value);
			var group = node.Attributes["group"] != null ? node.Attributes["group"].Value : null;
			var level = node.Attributes["level"] != null ? int.Parse(node.Attributes["level"].Value) : 0;
			var duration = node.Attributes["duration"] != null ? int.Parse(node.Attributes["duration"].Value) : 0;
			// The recipe is disabled only when the value parses to exactly 1.
			var disabled = (node.Attributes["disabled"] != null ? int.Parse(node.Attributes["disabled"].Value)  : 0) == 1;

			List<PriceVO> ingredients = null;
			List<PriceVO> products = null;

			// If a child name repeats, the last one wins; a missing section becomes an empty list
			// below.
			foreach (System.Xml.XmlNode childNode in node.ChildNodes) {
				if (childNode.Name == "ingredients") {
					ingredients = PriceVO.parsePriceNode(childNode).args;
				} else if (childNode.Name == "products") {
					products = PriceVO.parsePriceNode(childNode).args;
				}
			}
			if (ingredients == null) {
				ingredients = new List<PriceVO>();
			}
			if (products == null) {
				products = new List<PriceVO>();
			}
			return new RecipeNew(id, group, level, duration, disabled, ingredients, products);
		}
	}
}
