/*
 * Game-side layer over the com.evvidor.bigfarm.transport TransportManager instance. Adding and
 * removing vehicles, trips, cancellation and reward collection are passed to that instance. This
 * class itself tracks special vehicles, vehicle recipes with a dynamic product and cached
 * TripRecipeAdapter objects. Initialize has to run before AddVehicle or the lookups, since the
 * lists are created there, and AfterLibraryLoaded fills the recipe list from the vehicle catalog.
 * On game start, if no special vehicle has been added, it asks the server for a truck_02 and
 * registers one locally. Sending a special vehicle and collecting its reward both recompute the
 * IsSpecialTransportOnDuty flag of its garage building.
 */
using System;
using System.Collections.Generic;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.network;
using com.evvidor.bigfarm.transport;
using EcoFarm.Core;
using EcoFarm.Data;
using libs;
using UnityEngine;

namespace EcoFarm.Transport
{
    public class TransportManager : Singleton<TransportManager>
    {
        // нотификация об изменении состояния машины
        public event Action<VehicleVO> VehicleStateChanged;

        // список машин, которые создаются при постройке определенных зданий
        List<VehicleVO> _specialVehicles;

        // список рецептов требующих ввода кол-ва ресурсов
        List<KeyValuePair<LibraryItem, RecipeNew>> _specialRecipes;

        // кэш адаптеров рецептов поездок
        List<TripRecipeAdapter> _recipeTrips;


        public void Initialize()
        {
            // These capacities are only initial sizes; the lists grow as needed.
            _specialVehicles = new List<VehicleVO>(1);
            _specialRecipes = new List<KeyValuePair<LibraryItem, RecipeNew>>(200);
            _recipeTrips = new List<TripRecipeAdapter>();
        }

        public void AddVehicle(VehicleVO vehicle)
        {
            // Every vehicle goes to the underlying manager; only special ones are also kept in
            // _specialVehicles, which the building lookups scan.
            com.evvidor.bigfarm.transport.TransportManager.instance.addVehicle(vehicle);
            
            if (vehicle.IsSpecial)
                _specialVehicles.Add(vehicle);
        }

        public void RemoveVehicle(VehicleVO vehicle)
        {
            com.evvidor.bigfarm.transport.TransportManager.instance.removeVehicle(vehicle);

            if(vehicle.IsSpecial)
                _specialVehicles.Remove(vehicle);
        }

        /// <summary>
        /// есть ли в данный момент хотя бы 1 машина, которая находится в пути
        /// </summary>
        public bool IsAnyActiveTrips()
        {
            // Counts on-duty vehicles, whatever their remaining time.
            List<VehicleVO> trips = com.evvidor.bigfarm.transport.TransportManager.instance.getVehiclesOnDuty().args;
            return trips.Count > 0;
        }

        /// <summary>
        /// ищет самое короткое время окончания поездки
        /// </summary>
        public VehicleVO GetNearestTrip()
        {
            List<VehicleVO> trips = com.evvidor.bigfarm.transport.TransportManager.instance.getVehiclesOnDuty().args;
            // Upper bound for the search: a trip counts only if its timeLeft is above zero and
            // below this. For example, on-duty times 0, 30 and 12 pick the 12-second trip; if no
            // time is above zero, the result is null.
            double oldTime = 99999999d;
            VehicleVO nearestTrip = null;

            foreach (VehicleVO trip in trips)
            {
                if (trip.timeLeft > 0d && trip.timeLeft < oldTime)
                {
                    oldTime = trip.timeLeft;
                    nearestTrip = trip;
                }
            }

            return nearestTrip;
        }

        /// <summary>
        /// оповещает подписчиков об изменении состояния машины
        /// </summary>
        public void OnVehicleStateChanged(VehicleVO obj, int oldState, int newState)
        {
            // Skipped when nobody is subscribed; the old and new states are not passed on.
            if (VehicleStateChanged != null)
                VehicleStateChanged(obj);
        }

        public void AfterLibraryLoaded()
        {
            SearchForSpecialTrips();
        }

        /// <summary>
        /// ищет данные машин, которые требуют наличия входных параметров и сохраняет в списке _specialRecipes        
        /// </summary>
        void SearchForSpecialTrips()
        {
            _specialRecipes.Clear();
            List<LibraryItem> catalog = Library.instance.vehicles.args;

            foreach (LibraryItem lib in catalog)
            {
                foreach (var rec in lib.carData.Recipes)
                {
                    foreach (var product in rec.Products)
                    {
                        // A recipe is added once per {dynamic} product, so a recipe with two such
                        // products appears twice.
                        if (product.item == "{dynamic}")
                        {
                            _specialRecipes.Add(new KeyValuePair<LibraryItem, RecipeNew>(lib, rec));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// метод провеит, есть ли в данный момент специальная машина, 
        /// которая не находится в работе.
        /// </summary>
        public VehicleVO GetFreeSpecialVehicle()
        {
            var vehicles = com.evvidor.bigfarm.transport.TransportManager.instance.freeVehicles.args;
            // Returns the first special vehicle among the underlying manager's free vehicles, or
            // null if there is none.
            foreach (var vehicle in vehicles)
            {
                if (vehicle.IsSpecial)
                    return vehicle;
            }

            return null;
        }

        /// <summary>
        /// этот метод возвращает Истину, если в игре есть приобретенный к исспользованию
        /// спецтранспорт
        /// </summary>
        public bool IsSpecialTransportExists
        {
            get
            { 
                // Counts only the vehicles added through AddVehicle with IsSpecial set; it is
                // false before Initialize.
                return (_specialVehicles != null) && (_specialVehicles.Count > 0); 
            }
        }

        /// <summary>
        /// проверяем, есть ли свободная специальная машина
        /// </summary>
        public bool IsSpecialTransportAvailable
        {
            get
            {
                var vehi = GetFreeSpecialVehicle();
                if (vehi != null)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// отдает специальный транспорт для определенного здания
        /// </summary>
        public VehicleVO GetSpecialTransportForBuilding(GameFieldObject gameFieldObject)
        {
            // Idle vehicles are skipped, so this finds only a non-idle special vehicle whose
            // garage is this building; the first match wins.
            foreach (VehicleVO vehicle in _specialVehicles)
            {
                if (vehicle.state == VehicleState.Idle)
                    continue;

                if (vehicle.GarageId == gameFieldObject.objectId)
                {
                    return vehicle;
                }
            }

            return null;
        }

        /// <summary>
        /// возвращает True, если на объекте с определенным ID находится спец. транспорт и доставляет товар
        /// </summary>
        public bool IsSpecialTransportUsedForBuilding(GameFieldObject gameFieldObject)
        {
            foreach (var activeTrip in _specialVehicles)
            {
                if (activeTrip.state == VehicleState.Idle)
                    continue;

                // Uses the same test as GetSpecialTransportForBuilding, but returns a bool.
                if (activeTrip.GarageId == gameFieldObject.objectId)
                    return true;
            }

            return false;
        }

        public void CancelTrip(VehicleVO vehicle)
        {
            // The trip is cancelled locally before the server is told; the packet carries the
            // vehicle id and the rounded unix time.
            com.evvidor.bigfarm.transport.TransportManager.instance.CancelTrip(vehicle);

            var packet = new BigFarmNetworkPacket("transport_cancel");
            packet.addField("oid", vehicle.vehicleId);
            packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, Singleton<TimeManager>.Instance.UnixTimeRound);
            BigFarmNetwork.instance.sendPacket(packet);
        }

        public TripRecipeAdapter GetTripRecipeAdapter(LibraryItem vehicleLibraryItem, GameFieldObject gameFieldObject, RecipeNew recipe, string dynamicType, int dynamicCount)
        {
            // Linear search that matches on all five keys; the recipe and the field object are
            // compared with ==.
            foreach (var rta in _recipeTrips)
            {
                if (rta.Recipe == recipe && rta.DynamicType == dynamicType && rta.DynamicCount == dynamicCount 
                    && rta.vehicleId == vehicleLibraryItem.id && rta.GameFieldObject == gameFieldObject)
                    return rta;
            }

            var newOne = new TripRecipeAdapter(vehicleLibraryItem, gameFieldObject, recipe, dynamicType, dynamicCount);
            // New adapters stay cached until Kill, so the list grows with each distinct
            // combination.
            _recipeTrips.Add(newOne);
            return newOne;
        }

        public void Kill()
        {
            if(_specialRecipes != null)
                _specialRecipes.Clear();

            if(_recipeTrips != null)
                _recipeTrips.Clear();

            if(_specialVehicles != null)
                _specialVehicles.Clear();

            // Drops all subscribers.
            this.VehicleStateChanged = null;
        }

        public void OnGameInitialized()
        {
            com.evvidor.bigfarm.transport.TransportManager.instance.onGameInitialized();

            // Runs after the underlying manager's own initialization; if no special vehicle was
            // added by this point, a truck is requested.
            if (!IsSpecialTransportExists)
            {
                BigFarmNetworkPacket packet = new BigFarmNetworkPacket("transport_acquire");
                // Object id 1 is sent here and also set below as the vehicle's loaded object id.
                packet.addField("oid", 1);
                packet.addField(BigFarmNetworkPacket.FIELD_OTYPE, "truck_02");
                packet.addField(BigFarmNetworkPacket.FIELD_OPERATION_TIME, Singleton<TimeManager>.Instance.UnixTimeRound);
                BigFarmNetwork.instance.sendPacket(packet);

                LibraryItem vehicleLI = Library.instance.getItemById("truck_02");
                VehicleVO vehicle = new VehicleVO(vehicleLI);
                vehicle.setLoadedObjectId(1);
                // The truck is registered locally under the same id that was sent to the server.
                Game.Facade.TransportManager.AddVehicle(vehicle);
            }
        }

        /// <summary>
        /// Метод, который вызывается при отправке специальной машины с объекта. Задача метода - понять, какого строения коснулась
        /// отсылка и проставить соответсвующий флаг в data
        /// </summary>
        public void OnVehicleSend(VehicleVO vehicle)
        {
            // The vehicle is put on duty first, so the flag computed below reflects whatever state
            // this call leaves.
            com.evvidor.bigfarm.transport.TransportManager.instance.setVehicleOnDuty(vehicle);
            uint objectId = vehicle.GarageId;

            // Vehicles that are not special, or that have a garage id of 0, update no building.
            if (vehicle.IsSpecial && objectId > 0)
            {
                GameFieldObject go = com.evvidor.bigfarm.transport.TransportManager.instance.gameField.getObjectByObjectId(objectId);
                if (go != null && go.buildingData != null)
                {
                    // The flag is recomputed from all of that building's special vehicles, not
                    // only this one.
                    go.buildingData.IsSpecialTransportOnDuty = IsSpecialTransportUsedForBuilding(go);
                }
            }
        }

        /// <summary>
        /// Метод, который вызывается когда специальный транспорт возвращается и всё убирается с данных.
        /// </summary>
        public void OnRewardCollected(VehicleVO vehicle)
        {
            // The garage id is read before the underlying call, so the building lookup uses the
            // value the vehicle had when it returned.
            uint objectId = vehicle.GarageId;

            com.evvidor.bigfarm.transport.TransportManager.instance.onRewardCollected(vehicle);

            if (vehicle.IsSpecial && objectId > 0)
            {
                GameFieldObject go = com.evvidor.bigfarm.transport.TransportManager.instance.gameField.getObjectByObjectId(objectId);

                if (go != null && go.buildingData != null)
                {
                    go.buildingData.IsSpecialTransportOnDuty = IsSpecialTransportUsedForBuilding(go);
                }
            }
        }
    }
}
