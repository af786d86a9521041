/*
 * Keeps a singleton stack of OnBack listeners and routes the Escape key to the top one. Panels
 * register through SetUp when they open and call Done when they deactivate. Update ignores the key
 * while a cooldown timer runs or while canPress is false; Done or a Back on an empty stack sets
 * canPress true again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityExtensions;
using UnityEngine;
using MEC;

public class BackButton : MonoBehaviour
{
    public static BackButton Instance { get; set; }

    public Stack<OnBack> listenners;
    private float timer = 0;
    public bool canPress = true;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            listenners = new Stack<OnBack>();
        }
    }


    public void Back(bool isByKeyPressed = false)
    {
        if (listenners.Count > 0)
        {
            if (isByKeyPressed)
            {
                listenners.Peek().OnBack();
            }
            
          
            // A top listener whose string form contains "Menu" stays on the stack, so that entry
            // is never popped; any other top entry is removed whether or not its OnBack ran.
            if (!listenners.Peek().ToString().Contains("Menu"))
            {
                listenners.Pop();
            }
        }
        else
        {
            canPress = true;
        }
    }

    public void SetUp(OnBack listenner)
    {
        if (listenners.Contains(listenner)) return;
        StartCoroutine(Set(listenner));
    }

    IEnumerator Set(OnBack listenner)
    {
        // The push happens one frame after SetUp, so the new listener only becomes the top entry
        // from the next frame on.
        yield return null;
        listenners.Push(listenner);
    }

    public void Done()
    {
        if (listenners.Count > 0)
        {
            canPress = true;
        }
    }

    private void Update()
    {
         
        if (timer > 0) timer -= Time.deltaTime;
        else
        {
            if (listenners.Count > 0 && canPress && Input.GetKeyDown("escape")) // Android and PC
            {
                // The key stays blocked until Done, or Back on an empty stack, sets canPress true
                // again.
                canPress = false;

                // Cooldown is 1.5 seconds when the top listener's string contains "Game",
                // otherwise 0.4 seconds.
                if(listenners.Peek().ToString().Contains("Game")) timer = 1.5f;
                else
                    timer = 0.4f;


                Back(true);
            }
        }
    }

}
