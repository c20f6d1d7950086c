/*
 * Runs the sell screen for the player's inventory. Items before inventory.not_sell_index are
 * locked and never sold. The lock buttons move that boundary, and it is saved to PlayerPrefs on
 * Back and restored in Activate. A sale removes the item, adds a sixth of its price to the
 * player's money, and adds the same amount to money, the running total for this visit shown in
 * label 7. Each frame also refreshes the description and price labels for the selected object.
 */
using UnityEngine;

public class gwn_sale : MonoBehaviour
{
	[SerializeField] private gui_button2 button_back;
	[SerializeField] private gui_button2 button_lock_plus;
	[SerializeField] private gui_button2 button_lock_minus;
	[SerializeField] private gui_button2 button_sale;
	[SerializeField] private gui_button2 button_sale_all;
	[SerializeField] private gui_tumbler button_sale_mode;
	
	[SerializeField] private gui_inventory inventory;
	[SerializeField] private gui_label info;
	[SerializeField] private gui_label[] label;	
	
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_info script_info;
	[SerializeField] private sc_language language;
	
	private sc_man script_man;
	
	/// <summary>
	/// Total earned since the last Activate; it is reset there.
	/// </summary>
	private int money;
	
	private void Start()
	{
	}
	
	private void Update()
	{
		button_back.text = language.menu_button.language[language.language].text[2];
		button_sale.text = language.other.language[language.language].text[7];
		button_sale_all.text = language.gwn_other.language[language.language].text[15];
		button_sale_mode.text = language.gwn_other.language[language.language].text[16];
		
		if(button_sale_all.down_pressed && script_info.inventory.Count > 0)
		{
			SellAll();
		}
		
		// In sale mode (tumbler on), selecting an item sells it at once, without pressing the sell
		// button.
		if(button_sale.down_pressed || (button_sale_mode.pressed && script_windows.select_object))
		{
			// Object index 0 is skipped, and it is the one the name label shows with the "other"
			// text 9.
			if(script_windows.object_index > 0)
			{
				// Equivalent to select_index >= not_sell_index, so locked slots cannot be sold.
				if(script_windows.select_index > inventory.not_sell_index - 1)
				{
					script_info.inventory.RemoveAt(script_windows.select_index);
					script_info.AddMoney(script_info.objects[script_windows.object_index].price / 6);
					transform.audio.Play();
					
					money += (int)Mathf.Ceil((script_info.objects[script_windows.object_index].price / 6));
					label[7].text = "+" + money;
					label[7].enabled = true;
					
					// Reselects at the same slot, so the next item moves up into the selection.
					script_windows.SelectObject(0, inventory.objects, script_windows.select_index);
					script_windows.select_object = false;
				}
			}
		}
		
		// Cleared every frame, so a selection in sale mode sells only once.
		script_windows.select_object = false;
		
		// The description format depends on object type: 0–2, 3, 4, 5, 6, 7 and 10 each have one,
		// and any other type shows no text.
		if(script_info.objects[script_windows.object_index].type == 0 || script_info.objects[script_windows.object_index].type == 1 || script_info.objects[script_windows.object_index].type == 2)
		{
			info.text = language.object_info.language[language.language].text[0] + " - " + script_info.objects[script_windows.object_index].info[0];
		}
		else if(script_info.objects[script_windows.object_index].type == 3)
		{
			info.text = language.object_info.language[language.language].text[3] + " - " + script_info.objects[script_windows.object_index].info[0] + ".       " + language.object_info.language[language.language].text[4] + " - " + script_info.objects[script_windows.object_index].info[1];
		}
		else if(script_info.objects[script_windows.object_index].type == 4)
		{
			var quiver = language.object_info.language[language.language].text[5];
			// type2 == 2 swaps the quiver wording to language text 6.
			if(script_info.objects[script_windows.object_index].type2 == 2)
			{
				quiver = language.object_info.language[language.language].text[6];
			}
			
			info.text = language.object_info.language[language.language].text[1] + " - " + script_info.objects[script_windows.object_index].info[0] + ".       " + language.object_info.language[language.language].text[2] + " - " + script_info.objects[script_windows.object_index].info[1] + " m.        " + quiver;
		}
		else if(script_info.objects[script_windows.object_index].type == 5)
		{
			info.text = language.object_info.language[language.language].text[1] + " - " + script_info.objects[script_windows.object_index].info[0];
		}
		else if(script_info.objects[script_windows.object_index].type == 6)
		{
			info.text = language.object_info.language[language.language].text[7] + " - " + script_info.objects[script_windows.object_index].info[0];
		}
		else if(script_info.objects[script_windows.object_index].type == 7)
		{
			var mod = language.object_info.language[language.language].text[10];
			if(script_info.objects[script_windows.object_index].value[0] == true)
			{
				mod = language.object_info.language[language.language].text[9];
			}
			info.text = language.object_info.language[language.language].text[8] + "  " + script_info.objects[script_windows.object_index].info[0] + " % " + mod;
		}
		else if(script_info.objects[script_windows.object_index].type == 10) // count
		{
			info.text = language.object_info.language[language.language].text[3] + " - " + script_info.objects[script_windows.object_index].info[0] + ".       " + language.object_info.language[language.language].text[1] + " - " + script_info.objects[script_windows.object_index].info[1];
		}
		else
		{
			info.text = string.Empty;
		}
		
		label[0].text = language.object_name.language[language.language].text[script_info.objects[script_windows.object_index].name_index];
		if(script_windows.object_index == 0)
		{
			label[0].text = language.other.language[language.language].text[9];
		}
		
		label[1].text = language.other.language[language.language].text[4];
		label[2].text = language.other.language[language.language].text[8];
		label[5].text = script_info.objects[script_windows.object_index].price.ToString();
		// The sell price shown is the same price/6 value rounded up with Mathf.Ceil, as added to
		// money.
		label[6].text = Mathf.Ceil((script_info.objects[script_windows.object_index].price / 6)).ToString();
		label[4].text = script_info.money.ToString();
		
		// Keeps the lock boundary within 0..objects.Count.
		if(button_lock_plus.down_pressed && inventory.not_sell_index < inventory.objects.Count)
		{
			inventory.not_sell_index ++;
		}
		else if(button_lock_minus.down_pressed && inventory.not_sell_index > 0)
		{
			inventory.not_sell_index --;
		}
		
		if(button_back.down_pressed)
		{
			label[7].enabled = false;
			button_sale_mode.pressed = false;
			script_windows.Back();
			PlayerPrefs.SetInt("not_sell_index", inventory.not_sell_index);
		}
	}
	
	private void SellAll()
	{
		// Returns when every item is locked or the inventory is empty.
		if(inventory.not_sell_index >= script_info.inventory.Count)
		{
			return;
		}
		
		for(int i = inventory.not_sell_index; i < script_info.inventory.Count; i++)
		{
			var index = script_info.inventory[i];
			script_info.AddMoney(script_info.objects[index].price / 6);
			money += (int)Mathf.Ceil((script_info.objects[index].price / 6));
		}
		
		transform.audio.Play();		
		label[7].text = "+" + money;
		label[7].enabled = true;
		
		// The items are removed in one call after summing; removing inside the loop would shift
		// the indices being read. With 10 items and the lock at 3, this removes 7 and keeps slots
		// 0–2.
		script_info.inventory.RemoveRange(inventory.not_sell_index, script_info.inventory.Count - inventory.not_sell_index);
		
		// Rebinds the grid to the shortened list and selects slot 0.
		inventory.Reset();
		inventory.objects = script_info.inventory;
		script_windows.SelectObject(0, inventory.objects, 0);
	}
	
	public void Activate()
	{
		money = 0;
		inventory.Reset();
		// Rows come from capacity divided by columns, for example 40 / 8 = 5.
		inventory.scale.y = script_info.max_inventory / inventory.scale.x;
		inventory.objects = script_info.inventory;
		script_windows.SelectObject(0, inventory.objects, 0);
		
		inventory.not_sell_index = PlayerPrefs.GetInt("not_sell_index");
	}
}
