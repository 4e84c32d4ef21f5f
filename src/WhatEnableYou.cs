/*
 * Logs a message whenever its GameObject is enabled or disabled.
 */
using UnityEngine;


    public class WhatEnableYou : MonoBehaviour
    {
        private void OnEnable()
        {
            Debug.Log("Enable");
        }

        private void OnDisable()
        {
            Debug.Log("Disable");
        }
    }
