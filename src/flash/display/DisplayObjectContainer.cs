/*
 * Keeps children in childsList together with the Unity sibling order of their target GameObjects;
 * display index i maps to sibling index numChildren - 1 - i. Adding a child builds and parents its
 * GameObject, copies the material, positions it and sets up its sprite. Removing a child hands its
 * Transform to the GarbageCollector singleton. Each change in membership or order calls
 * updateTree, which only flags the stage.
 */
using System;
using System.Collections.Generic;
using EcoFarm.Core;
using flash.events;
using UnityEngine;

namespace flash.display
{
	public class DisplayObjectContainer : InteractiveObject
	{
		public DisplayObjectContainer ()
		{
			ctor ();
		}
		
		private void ctor(){
		}
		
		public bool _mouseChildren = false;
		public virtual bool mouseChildren {
			get{
				return _mouseChildren;
			}
			set{
				_mouseChildren = value;
			}
		}

		public virtual int numChildren {
			get{
				return (childsList.Count);
			}
		}

		public bool _tabChilderen = false;
		public bool tabChilderen {
			get{
				return _tabChilderen;
			}
			set{
				_tabChilderen = value;
			}
		}

		/// <summary>
		/// Overwrites the material of every current child; child containers pass it further down.
		/// </summary>
		public override Material Material {
			set {
					base.Material = value;

					// <<<FOR EVERY CHILD>>>
					foreach (DisplayObject child in childsList) {
						child.Material = this.Material;
					}
					// <<</FOR EVERY CHILD>>>
			}
		}

		public List<DisplayObject> childsList = new List<DisplayObject>();
		
		public virtual DisplayObject addChild(DisplayObject child)
		{ 
			return (this.addChildAt(child, this.numChildren));
		}
		
		/// <summary>
		/// Example: with 2 children, addChild passes index 2, so the new child gets sibling index 2
		/// - 2 = 0 and list position 0. getChildIndex then reports 3 - 1 - 0 = 2, the top-most
		/// slot.
		/// </summary>
		public virtual DisplayObject addChildAt(DisplayObject child, int index)
		{
			if (!this.isGameObjectCreated) this.initGameObject();
			if (child == null) return null;

			if (guiObjects == null) { guiObjects = new List<DisplayObject>(); }
			
			bool isObjectExist = child.target != null;
			bool childIsSpriteRenderer = child.sprite != null;

			if (!isObjectExist) child.initGameObject ();
			
			child.parent = this;
			child.Material = this.Material;
			child.updatePosition ();
			if(child.visible) child.target.SetActive(true);
			// A child without a GameObject always gets setupSprite; an existing one gets it only
			// if it has a sprite.
			if (!isObjectExist || isObjectExist && childIsSpriteRenderer != false) child.setupSprite();
			if ((child.gui || child.guiPosition != string.Empty) && !guiObjects.Contains(child)) guiObjects.Add(child);
			child.target.transform.SetSiblingIndex(numChildren - index);
			// Removing before inserting stops a re-added child from appearing twice; its list
			// position follows its sibling index.
			childsList.Remove(child);
			childsList.Insert(child.target.transform.GetSiblingIndex (), child);
			this.updateTree();

			return (child);
		}

		private List<DisplayObject> guiObjects;
		
		public override double x {
			get {
				return base.x;
			}
			set {
				base.x = value;
				// Each gui child's x is assigned again, so its Transform is written again after
				// the container moves.
				if (guiObjects != null){
					if(guiObjects.Count > 0){
						for (int i = 0; i < guiObjects.Count; i++)
							guiObjects[i].x = guiObjects[i].x;
					}
				}
			}
		}
		
		
		public override double y {
			get {
				return base.y;
			}
			set {
				base.y = value;
				if (guiObjects != null){
					if(guiObjects.Count > 0){
						for (int i = 0; i < guiObjects.Count; i++)
							guiObjects[i].y = guiObjects[i].y;
					}
				}
			}
		}

		public virtual DisplayObject removeChildAt(int index)
		{
			return (this.removeChild(this.getChildAt(index)));
		}
		
		public virtual DisplayObject removeChild(DisplayObject child)
		{
			if (child == null) return null;

			// removed is dispatched before detaching. Only the first entry sharing the child's
			// target is moved to the garbage collector and dropped from both lists; a child with
			// no target just has its parent cleared.
			child.dispatchEvent (new FEvent ("removed", false, false));
			if(child.target != null){
				for (int i = 0; i < childsList.Count; ++i){
					DisplayObject removeItem = childsList[i];
					if (removeItem != null && removeItem.target == child.target) {
						// <<<CLEAN>>>
						Singleton<GarbageCollector>.Instance.MoveToGarbage(removeItem.target.transform);

						childsList.Remove(removeItem);
						if (guiObjects != null) guiObjects.Remove(removeItem);
						break;
					}
				}
				this.updateTree();
			}

			child.parent = null;
			return (child);
		}
		
		public void updateTree()
		{
			if ( stage == null ) {
				return;
			}
			
			stage.needUpdate = true;
		}
		
		public bool contains(DisplayObject child)
		{
			// Children are matched by target, so an object without a GameObject is never
			// contained.
			if (!child.isGameObjectCreated) return false;
			int numberChilds = numChildren;
			for (int i = 0; i < numberChilds; ++i)
			{
				DisplayObject childsObj = childsList[i];
				if (childsObj.target == child.target)
					return true;
			}
			return false;
		}
		
		public int getChildIndex(DisplayObject child)
		{
			if (this.contains(child))
			{
				return (this.getChildIndexUnsafety(child));
			}
			return (-1);
		}
		
		public int getChildIndexUnsafety(DisplayObject child)
		{ 
			// Does no membership check, so it relies on the child's current Unity sibling index.
			return (this.numChildren - 1 - child.target.transform.GetSiblingIndex () );
		}
		
		public virtual void setChildIndex(DisplayObject child, int index)
		{
			if (this.contains(child))
			{
				// Example: index 0 with 3 children gives sibling 2. index 5 gives -3, which clamps
				// to sibling 0.
				int num = this.numChildren - 1 - index;
				child.target.transform.SetSiblingIndex(Mathf.Max(num, 0)); 
				this.updateTree();
			}
		}
		
		public DisplayObject getChildAtIndex(int index)
		{
			if (index < childsList.Count) return childsList[index];
			return null;
		}
		
		/// <summary>
		/// Scans for the child whose sibling index equals numChildren - 1 - index; returns null if
		/// none matches.
		/// </summary>
		public DisplayObject getChildAt(int index)
		{
			foreach (DisplayObject it in childsList) {
				if (it.target.transform.GetSiblingIndex () == (this.numChildren - 1 - index)) 
					return it;
			}
			return null;
		}

		public DisplayObject getChildByName (String name) {
			foreach (DisplayObject it in childsList) {
				if (it.name == name) {
					return it;
				}
			}
			return null;
		}

		public override void fixRotationY(double v) {
			foreach (DisplayObject it in childsList) {

				if(it != null){
					it.fixRotationY(v);
				}
			}
		}
	}
}
