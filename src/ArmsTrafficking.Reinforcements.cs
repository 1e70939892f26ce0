/*
 * Spawns and directs the script's AI groups: a hostile van with two bikes and six armed members, a
 * friendly escort car with three guards, and a bought car brought in by an invincible driver. Each
 * spawn clears the area around SpawnLoc2, creates the vehicle there, then places peds at offsets
 * in that vehicle's own frame. CaseDealer picks the vehicle, colour and ped models, using a
 * three-entry slice per dealer in the bike and ped-model arrays. Hostile peds go into Goon_list,
 * which goonready reads and deleteLost empties; guards go into Guards. The menu handlers only play
 * a navigation sound.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Media;
using GTA;
using GTA.Math;
using GTA.Native;
using NativeUI;
using iFruitAddon2;

public partial class ArmsTrafficking : Script {
	//THIS function determines where the reinforcements come from and where they go
	void Reinforcements() {
		// Three entries per dealer, so the 33 names cover CaseDealer 0 to 10.
		// rnd.Next(CaseDealer*3, (CaseDealer+1)*3) has an exclusive upper bound; for CaseDealer 2
		// it returns 6, 7 or 8, which gives "enduro", "sanchez2" or "bati".
		String[] Bikes = {
			"hexer", "enduro", "daemon",
			"bati", "hakuchou", "double", 
			"enduro", "sanchez2", "bati", 
			"bati", "hakuchou", "double", 
			"enduro", "sanchez2", "sanchez2", 
			"bati", "Akuma", "double",
			"akuma", "hakuchou", "double",
			"thrust", "akuma", "double",
			"bati", "hakuchou", "double",
			"hakuchou", "double", "enduro",
			"enduro", "akuma", "sanchez" };
		// One entry per dealer, indexed directly by CaseDealer, so CaseDealer must stay within 0
		// to 10.
		String[] van_names = { "gburrito", "baller", "dubsta", "ingot", "mesa3", "cavalcade", "cavalcade", "intruder", "emperor", "kuruma", "crusader" };
		// Indexed by CaseDealer like van_names. Both bikes get the same colour as primary and
		// secondary.
		VehicleColor[] LostColors = { VehicleColor.MatteBlack, VehicleColor.MetallicPurple, VehicleColor.MetallicBlack, VehicleColor.EpsilonBlue, VehicleColor.MatteDesertTan, VehicleColor.MetallicRaceYellow, VehicleColor.Green, VehicleColor.MetallicBlack, VehicleColor.MetallicBlueSilver, VehicleColor.MetallicSteelGray, VehicleColor.MatteDesertTan };
		Random rnd = new Random();

		// Offsets in the van's local frame: 4 m behind it, and 3 m to its left and right. The same
		// offset turns with the van's heading once GetOffsetInWorldCoords converts it.
		Vector3 OffvB1 = new Vector3(0.0f, -4.0f, 0.2f);
		Vector3 OffvB2 = new Vector3(-3, 0, 0.2f);
		Vector3 OffvB3 = new Vector3(3, 0, 0.2f);

		//--Van2
		Vector3 Offv2 = SpawnLoc2;

		// Clears a 10 m radius so the van does not spawn inside traffic or other objects already
		// at the spawn point.
		Function.Call(Hash.CLEAR_AREA, Offv2.X, Offv2.Y, Offv2.Z, 10.0f, 1, 1, 1, 1);


		// The van faces the heading chosen by CaseLocation, not by CaseDealer, so the convoy lines
		// up with the current location.
		Van2 = World.CreateVehicle(van_names[CaseDealer], Offv2, Angles[CaseLocation]);
		Function.Call(Hash.SET_VEHICLE_DOORS_LOCKED, Van2.Handle, 0);

		Van2.SetMod(VehicleMod.Armor, 5, true);
		Van2.PlaceOnGround();

		//--Bikes
		Vector3 Ofv1 = Van2.GetOffsetInWorldCoords(OffvB1);
		// These world points must be computed after PlaceOnGround, so the bikes are set beside the
		// van's final position.
		Vector3 Ofv2 = Van2.GetOffsetInWorldCoords(OffvB2);
		Vector3 Ofv3 = Van2.GetOffsetInWorldCoords(OffvB3);

		// Bike1 goes on the left point and Bike2 on the right one. Each draws its model
		// independently, so the two bikes may differ.
		Bike1 = World.CreateVehicle(new Model(Bikes[rnd.Next((CaseDealer * 3), ((CaseDealer + 1) * 3))]), Ofv2, Angles[CaseLocation]);
		Bike1.PlaceOnGround();
		Bike1.PrimaryColor = LostColors[CaseDealer];
		Bike1.SecondaryColor = LostColors[CaseDealer];
		Bike2 = World.CreateVehicle(new Model(Bikes[rnd.Next((CaseDealer * 3), ((CaseDealer + 1) * 3))]), Ofv3, Angles[CaseLocation]);
		Bike2.PlaceOnGround();
		Bike2.PrimaryColor = LostColors[CaseDealer];
		Bike2.SecondaryColor = LostColors[CaseDealer];

		//--Goons
		Goon1 = World.CreatePed(new Model(model_names[rnd.Next((CaseDealer * 3), ((CaseDealer + 1) * 3))]), Ofv1);
		// All six goons spawn at the same point 4 m behind the van. Their SetIntoVehicle calls
		// move them into seats right after.
		Goon2 = World.CreatePed(new Model(model_names[rnd.Next((CaseDealer * 3), ((CaseDealer + 1) * 3))]), Ofv1);
		Goon3 = World.CreatePed(new Model(model_names[rnd.Next((CaseDealer * 3), ((CaseDealer + 1) * 3))]), Ofv1);
		Goon4 = World.CreatePed(new Model(model_names[rnd.Next((CaseDealer * 3), ((CaseDealer + 1) * 3))]), Ofv1);
		Goon5 = World.CreatePed(new Model(model_names[rnd.Next((CaseDealer * 3), ((CaseDealer + 1) * 3))]), Ofv1);
		Goon6 = World.CreatePed(new Model(model_names[rnd.Next((CaseDealer * 3), ((CaseDealer + 1) * 3))]), Ofv1);

		// Goon_list is what goonready scans and deleteLost clears.
		Goon_list.Add(Goon1);
		Goon_list.Add(Goon2);
		Goon_list.Add(Goon3);
		Goon_list.Add(Goon4);
		Goon_list.Add(Goon5);
		Goon_list.Add(Goon6);

		// Equipped before prepareLost, which adds a MicroSMG without equipping it, so the
		// Gusenberg stays in hand. The exception is CaseDealer 10, where prepareLost equips a
		// carbine.
		Goon1.Weapons.Give(WeaponHash.Gusenberg, 1000, true, true);
		// Tasks are cleared before seating the ped; clearing them afterwards would undo the seat
		// and the drive task.
		Goon1.Task.ClearAllImmediately();
		Goon1.SetIntoVehicle(Bike1, VehicleSeat.Driver);
		Goon1.Task.DriveTo(Bike1, playerLoc, 5.0f, 40.0f);
		// Keeps the drive task from being dropped when the ped reacts to events on the way to
		// playerLoc.
		Function.Call(Hash.SET_PED_KEEP_TASK, Goon1, true);
		prepareLost(Goon1);

		Goon2.Weapons.Give(WeaponHash.BullpupRifle, 1000, true, true);
		Goon2.Task.ClearAllImmediately();
		Goon2.SetIntoVehicle(Bike2, VehicleSeat.Driver);
		Goon2.Task.DriveTo(Bike2, playerLoc, 5.0f, 40.0f);
		Function.Call(Hash.SET_PED_KEEP_TASK, Goon2, true);
		prepareLost(Goon2);
		prepareLost(Goon3);
		prepareLost(Goon4);
		Goon4.SetIntoVehicle(Van2, VehicleSeat.Passenger);
		prepareLost(Goon5);
		Goon5.SetIntoVehicle(Van2, VehicleSeat.RightRear);
		prepareLost(Goon6);
		Goon6.SetIntoVehicle(Van2, VehicleSeat.LeftRear);

		// These goons get their rifles after prepareLost, without equipping them, so they hold the
		// MicroSMG, or the carbine for dealer 10.
		Goon3.Weapons.Give(WeaponHash.AssaultRifle, 1000, false, true);
		Goon4.Weapons.Give(WeaponHash.BullpupRifle, 1000, false, true);
		Goon5.Weapons.Give(WeaponHash.CarbineRifle, 1000, false, true);
		Goon6.Weapons.Give(WeaponHash.BullpupRifle, 1000, false, true);
		// Goon3 drives the van, so the four passenger seats hold Goon3 to Goon6.
		Goon3.Task.ClearAllImmediately();
		Goon3.SetIntoVehicle(Van2, VehicleSeat.Driver);
		Goon3.Task.DriveTo(Van2, playerLoc, 5.0f, 40.0f);
		Function.Call(Hash.SET_PED_KEEP_TASK, Goon3, true);


		// Records when this wave spawned and resets the arrival flag for the next check.
		lastrein = Game.GameTime;
		arrived = false;
	}

	//Prepare LM members
	void prepareLost(Ped pname) {
		// Every hostile goes through this, so Tgroup decides whom all of them attack.
		pname.Armor = 100;
		pname.Money = 1000;
		pname.Health = 1500;
		pname.Accuracy = 67;
		pname.Weapons.Give(WeaponHash.MicroSMG, 3000, false, true);
		pname.FiringPattern = FiringPattern.FullAuto;
		Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, pname.Handle, Tgroup);

		// Dealer 10 gets a carbine equipped, which replaces any weapon given to the ped earlier.
		if (CaseDealer == 10)
			pname.Weapons.Give(WeaponHash.CarbineRifle, 1500, true, true);
	}

	//Order a ped to drive towards a point
	void driveto(Ped pname, Vehicle vname, Vector3 loc) {
		// Tasks are cleared first, so this must run after SetIntoVehicle or the ped is pulled out
		// of the seat. The vehicle stops within 6 m of loc at speed 40, and the ped cannot be
		// dragged out or knocked off a bike.
		pname.Task.ClearAllImmediately();
		pname.Task.DriveTo(vname, loc, 6.0f, 40.0f);
		pname.AlwaysKeepTask = true;
		pname.CanBeDraggedOutOfVehicle = false;
		pname.CanBeKnockedOffBike = false;
		pname.DrivingStyle = DrivingStyle.AvoidTrafficExtremely;
	}

	//Create the guard vehicle and its guards
	void protection() {
		Vector3 OffvG1 = new Vector3(-1.2f, 0.0f, 0.2f);
		Vector3 Offv3 = SpawnLoc2;

		// Escort vehicle per dealer; 11 names, indexed by CaseDealer.
		String[] vehl = { "gburrito", "baller", "fugitive", "sultan", "mesa3", "emperor", "emperor", "intruder", "emperor", "kuruma", "crusader" };

		Function.Call(Hash.CLEAR_AREA, Offv3.X, Offv3.Y, Offv3.Z, 10.0f, 1, 1, 1, 1);

		GdRide0 = World.CreateVehicle(vehl[CaseDealer], Offv3, Angles[CaseLocation]);
		Function.Call(Hash.SET_VEHICLE_DOORS_LOCKED, GdRide0.Handle, 0);
		GdRide0.SetMod(VehicleMod.Armor, 3, true);
		GdRide0.PlaceOnGround();

		Vector3 OffG1 = GdRide0.GetOffsetInWorldCoords(OffvG1);

		// Unlike the goons, the guards use the dealer's three models in a fixed order, without
		// random picks.
		Ped Gd1 = World.CreatePed(model_names[CaseDealer * 3], OffG1);
		Ped Gd2 = World.CreatePed(model_names[CaseDealer * 3 + 1], OffG1);
		Ped Gd3 = World.CreatePed(model_names[CaseDealer * 3 + 2], OffG1);

		Guards.Add(Gd1);
		Guards.Add(Gd2);
		Guards.Add(Gd3);

		// Each guard holds a MicroSMG in reserve and equips the second weapon given; dealer 10
		// replaces that with a carbine.
		Gd1.Weapons.Give(WeaponHash.MicroSMG, 2000, false, true);
		Gd2.Weapons.Give(WeaponHash.MicroSMG, 2000, false, true);
		Gd3.Weapons.Give(WeaponHash.MicroSMG, 2000, false, true);
		Gd1.Weapons.Give(WeaponHash.CombatMG, 5000, true, true);
		Gd2.Weapons.Give(WeaponHash.AssaultRifle, 2000, true, true);
		Gd3.Weapons.Give(WeaponHash.BullpupRifle, 2000, true, true);

		if(CaseDealer == 10)
        {
			// Guards is not cleared here, so this loop and the stats loop below cover every ped
			// added by earlier calls as well.
			foreach (Ped pname in Guards)
            {
				pname.Weapons.Give(WeaponHash.CarbineRifle, 2000, true, true);
            }
        }


		Gd2.SetIntoVehicle(GdRide0, VehicleSeat.RightRear);
		Gd3.SetIntoVehicle(GdRide0, VehicleSeat.Passenger);
		// The driver is seated last. driveto then sends the car to a point 10 m behind the player,
		// measured along the player's facing.
		Gd1.SetIntoVehicle(GdRide0, VehicleSeat.Driver);

		driveto(Gd1, GdRide0, playerPed.Position - playerPed.ForwardVector * 10.0f);

		// Marks the dealer as used and resets the flags that allow the next assignment.
		LastCase = CaseDealer;
		available = false;
		assigned = false;

		for (int i = 0; i < Guards.Count; i++) {
			Guards[i].Money = 3000;
			Guards[i].Health = bhealth;
			Guards[i].Armor = 100;
			Guards[i].Accuracy = baccuracy;

			// The bullet-proof flag follows isbltprf; health and accuracy come from the bhealth
			// and baccuracy settings.
			Function.Call(Hash.SET_ENTITY_PROOFS, Guards[i], isbltprf, true, false, false, false, false, false, true);

			// Putting the guards in the player's group makes them fight on the player's side. The
			// blue armour blip marks each guard on the map.
			Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Guards[i].Handle, playerRgroup);
			Guards[i].FiringPattern = FiringPattern.FullAuto;
			Guards[i].AddBlip();

			Guards[i].CurrentBlip.Sprite = BlipSprite.Armor;
			Guards[i].CurrentBlip.Color = BlipColor.Blue;
		}
	}

	void buycar(string vname, int price) {


		// A new order is allowed only when the last one has been delivered and a dealer is
		// available. Otherwise only the wait notice is shown.
		if (delivered && available)
		{
			Random rnd = new Random();

			Vector3 OffvG1 = new Vector3(-2.2f, -2.0f, 0.3f);
			Vector3 Offv3 = SpawnLoc2;
			UI.Notify("your ~b~vehicle ~w~is on the way!", false);


			Function.Call(Hash.CLEAR_AREA, Offv3.X, Offv3.Y, Offv3.Z, 5.0f, 1, 1, 1, 1);

			car = World.CreateVehicle(vname, Offv3, Angles[CaseDealer]);
			car.DirtLevel = 0.0f;
			car.NumberPlate = "ARMSTRD";
			car.PlaceOnGround();
			Function.Call(Hash.SET_VEHICLE_DOORS_LOCKED, car.Handle, 0);
			car.SetMod(VehicleMod.Armor, 3, true);
			car.SetMod(VehicleMod.Engine, 1, true);
			car.SetMod(VehicleMod.Brakes, 1, true);
			car.SetMod(VehicleMod.Suspension, 1, true);
			car.IsInvincible = true;

			Vector3 OffG1 = car.GetOffsetInWorldCoords(OffvG1);
			driver = World.CreatePed(model_names[CaseDealer * 3], OffG1);
			driver.IsInvincible = true;
			ignoregrp = World.AddRelationshipGroup("Ignore"); //To ensure that cops don't see anything
			World.SetRelationshipBetweenGroups(Relationship.Respect, playerRgroup, ignoregrp);
			// The two groups respect each other, so neither the driver nor the player's guards
			// turn on the other.
			World.SetRelationshipBetweenGroups(Relationship.Respect, ignoregrp, playerRgroup);
			Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, driver.Handle, ignoregrp);
			// The drop-off point is 10 m behind Veh0, measured along Veh0's facing, near the deal
			// location.
			Vector3 dest = dealLoc - Veh0.ForwardVector * 10.0f;
			driver.SetIntoVehicle(car, VehicleSeat.Driver);
			driveto(driver, car, dest);
			driver.AddBlip();
			driver.CurrentBlip.Sprite = BlipSprite.PersonalVehicleCar;
			driver.CurrentBlip.Color = BlipColor.Blue;
			// Setting delivered to false blocks further orders until it is set back to true.
			// Payment happens only after the car and driver have spawned.
			delivered = false;
			Pay(price);
		} else {
			UI.Notify("please wait for ~b~your order ~w~to arrive.", false);
		}
	}

	//Once the player is far from the reinforcements, delete them (and MarkAsNoLongerNeeded() them so that GTA 5 manages their memory efficiency)
	void deleteLost() {
		// Marking the entities lets the game remove them when it wants to; they are not deleted at
		// once, but the script stops tracking them.
		Bike1.MarkAsNoLongerNeeded();
		Bike2.MarkAsNoLongerNeeded();
		Van2.MarkAsNoLongerNeeded();

		Goon1.MarkAsNoLongerNeeded();
		Goon2.MarkAsNoLongerNeeded();
		Goon3.MarkAsNoLongerNeeded();
		Goon4.MarkAsNoLongerNeeded();
		Goon5.MarkAsNoLongerNeeded();
		Goon6.MarkAsNoLongerNeeded();

		Goon_list.Clear();
	}

	//Are the reinforcements supposed to arrive?
	bool goonready() {
		// Returns true as soon as any goon is within 20 m of the player or in combat. It returns
		// false for an empty list, and so always right after deleteLost.
		for (int i = 0; i < Goon_list.Count; i++) {
			if (Goon_list[i] != null) {
				if (World.GetDistance(Goon_list[i].Position, playerPed.Position) < 20f || Goon_list[i].IsInCombat) return true;
			}
		}

		return false;
	}

	bool ispedalive(Ped pname) {
		// Checks null first, so a ped that was never spawned counts as not alive instead of
		// throwing an error.
		if (pname != null && pname.IsAlive) return true;
		return false;
	}


	public void OnItemChange(UIMenu sender, int index)
	{
		Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET", false);
		// Clears the badge on the item the cursor moves to.
		sender.MenuItems[index].SetLeftBadge(UIMenuItem.BadgeStyle.None);
	}

	public void OnCheckboxChange(UIMenu sender, UIMenuCheckboxItem checkbox, bool Checked)
	{
		Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET", false);
	}

	public void OnListChange(UIMenu sender, UIMenuListItem list, int index)
	{
		Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET", false);
	}

	public void OnItemSelect(UIMenu sender, UIMenuItem selectedItem, int index)
	{
		Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET", false);
	}
}
