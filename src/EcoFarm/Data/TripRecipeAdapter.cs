/*
 * Adapts a recipe into the trip value object. It fills the vehicle, fuel, cargo, duration and
 * reward fields from the recipe's ingredients and products, substituting the dynamic type and
 * count into the products.
 */
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using UnityEngine;

namespace EcoFarm.Data {
	public class TripRecipeAdapter : TripVO {

		private GameFieldObject _gameFieldObject;
		private RecipeNew _recipe;
		private string _dynamicType;
		private int _dynamicCount;

		public GameFieldObject GameFieldObject {
			get { return _gameFieldObject; }
		}

		public RecipeNew Recipe {
			get { return _recipe; }
		}
		
		public string DynamicType {
			get { return _dynamicType; }
		}

		public int DynamicCount {
			get { return _dynamicCount; }
		}
		
		public TripRecipeAdapter(LibraryItem vehicleLibraryItem, GameFieldObject gameFieldObject, RecipeNew recipe, string dynamicType, int dynamicCount) {
			
			vehicleId = vehicleLibraryItem.id;
			vehicle = vehicleLibraryItem;
			_gameFieldObject = gameFieldObject;
			_recipe = recipe;
			_dynamicType = dynamicType;
			_dynamicCount = dynamicCount;

			// FillTrip runs last because it reads the recipe and dynamic fields assigned just
			// above.
			FillTrip();
		}

		private void FillTrip() {
			var ingredients = _recipe.Ingredients;
			
			foreach (var ingredient in ingredients) {
				switch (ingredient.item) {
					case "item_oil":
						fuel = ingredient.cnt;
						break;
					default:
						// Only the first non-oil ingredient becomes the cargo, matching
						// RecipeNew.MainCargo. This check depends on cargoId starting out null.
						if (cargoId == null) {
							cargoId = ingredient.item;
							cargo = Library.instance.getItemById(cargoId);
							cnt = ingredient.cnt;
						}
						break;
				}
			}
			
			time = (uint) _recipe.Duration;

			reward = new Vector<PriceVO>(new PriceVO[0]);
			var products = _recipe.Products;
			foreach (var product in products) {
				// Uses the same substitution as RecipeNew.GetProducts, but applies it
				// unconditionally.
				reward.push(new PriceVO(product.item == "{dynamic}" ? _dynamicType : product.item, product.cnt != 0 ? product.cnt : (uint)_dynamicCount));
			}

		}
		
	}
	
}
