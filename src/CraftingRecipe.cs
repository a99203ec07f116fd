/*
 * Plain data for loot: a recipe lists ingredient types, each with a count.
 */
using System.Collections.Generic;

public class CraftingIngredient {
    public string type;
    public int count;
}

public class CraftingRecipe {
    public List<CraftingIngredient> ingredients = new List<CraftingIngredient>();
}
