/*
 * A short-lived alert sprite that drifts, turns back towards zero rotation and shrinks to normal
 * size, plus a manager that owns a list of them. AddAlert sets each alert's start position,
 * velocity and tilt. The manager's Update steps every alert and disposes of any whose sprite has
 * gone invisible, and Draw renders the rest. Motion decays by a factor of 0.9 per Update, so each
 * alert ends without a timer.
 */
using System;
using System.Collections.Generic;

// *************************************************************************************************
// * GameAlert.cs
// *
// * Describes the attributes of a alert effect.
// *************************************************************************************************
internal class GameAlert
{
	public GameSprite gsImage;
	/// <summary>
	/// Displacement added to the sprite's position on each Update, then reduced by 10%.
	/// </summary>
	public GameVector v2Velocity;
	public float fRotation;
	public float fAlpha;
	
	// *********************************************************************************************
	// * GameAlert
	// *********************************************************************************************
	public GameAlert()
	{
	}

	// *********************************************************************************************
	// * Update
	// *********************************************************************************************
	public void Update()
	{
		gsImage.v2Position.fX += v2Velocity.fX;
		gsImage.v2Position.fY += v2Velocity.fY;
		v2Velocity.fX *= 0.9f;
		v2Velocity.fY *= 0.9f;
		
		fRotation *= 0.9f;
		gsImage.fRotation = fRotation;
		
		// Only the horizontal speed is tested. With a starting fX of 1, fX is 0.9^29 ≈ 0.047 after
		// the 29th Update, so the alpha drops to 0 there and the manager removes the alert in that
		// same call. A starting fX already inside ±0.05 hides the alert on its first Update.
		if(v2Velocity.fX < 0.05f && v2Velocity.fX > -0.05f)
			gsImage.clr.fA = 0.0f;
		
		// Eases the scale a fifth of the way to 1 on each call: 1.5 becomes 1.4, then 1.32, then
		// 1.256.
		gsImage.v2Scale.fX += (1f - gsImage.v2Scale.fX) * 0.2f;
		gsImage.v2Scale.fY += (1f - gsImage.v2Scale.fY) * 0.2f;
		
		GameSprite.Update(ref gsImage);
	}

	// *********************************************************************************************
	// * Draw
	// *********************************************************************************************
	public void Draw()
	{
		GameSprite.Draw(ref gsImage, false, 1f);
	}

	// *********************************************************************************************
	// * CleanUp
	// *********************************************************************************************
	public void CleanUp()
	{
		GameSprite.CleanUp(ref gsImage);
	}
}

// *************************************************************************************************
// * GameAlertManager
// *
// * Manages the list of alert effects.
// *************************************************************************************************
internal class GameAlertManager
{
	/// <summary>
	/// Live alerts in the order they were added. CleanUp sets this to null, so no other method of
	/// the manager may be called after it.
	/// </summary>
	List<GameAlert> alert;
	
	// *********************************************************************************************
	// * GameAlertManager
	// *********************************************************************************************
	public GameAlertManager()
	{
		alert = new List<GameAlert>();
	}

	// *********************************************************************************************
	// * Update
	// *********************************************************************************************
	public void Update()
	{
		for(int i = 0; i < alert.Count; i++)
		{
			alert[i].Update();
			// Catches the zero alpha that GameAlert.Update writes, and cleans up the sprite before
			// the alert leaves the list.
			if(alert[i].gsImage.clr.fA < 0.01f)
			{
				alert[i].CleanUp();
				alert.Remove(alert[i]);
			}
		}
	}
	
	// *********************************************************************************************
	// * Draw
	// *********************************************************************************************
	public void Draw()
	{
		for(int i = 0; i < alert.Count; i++)
			alert[i].Draw();
	}
	
	// *********************************************************************************************
	// * CleanUp
	// *********************************************************************************************
	public void CleanUp()
	{
		for(int i = 0; i < alert.Count; i++)
			alert[i].CleanUp();
		
		alert = null;
	}
	
	// *********************************************************************************************
	// * AddAlert
	// *********************************************************************************************
	public void AddAlert(GameVector v2Position, GameVector v2Velocity)
	{
		GameAlert gw = new GameAlert();
		
		gw.gsImage = new GameSprite("alert", 1);
		// Subtracts half the sprite's width and height from the given point, so a 64 by 32 sprite
		// asked for at (100, 100) gets position (68, 84).
		gw.gsImage.v2Position = new GameVector(v2Position.fX - gw.gsImage.fWidth / 2.0f, v2Position.fY - gw.gsImage.fHeight / 2.0f);
		// Starts 1.5 times larger, and GameAlert.Update eases it back to 1.
		gw.gsImage.v2Scale = new GameVector(1.5f, 1.5f);
		gw.gsImage.fDepth = 0.55f;
		
		// Built from the components, so later changes to the caller's vector do not reach the
		// alert.
		gw.v2Velocity = new GameVector(v2Velocity.fX, v2Velocity.fY);
		// Tilt of π/8: positive fX gives −π/8, and zero or negative fX gives +π/8. Update then
		// shrinks it by 10% per call.
		gw.fRotation = (float)Math.PI * (1.0f / 8.0f) * (v2Velocity.fX > 0 ? -1 : 1);
		// The manager removes an alert once its sprite's alpha falls below 0.01.
		gw.fAlpha = 255.0f;
		
		alert.Add(gw);
	}
}
