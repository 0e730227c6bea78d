/*
 * Turns an ArrayList, a byte, float, int or string array, or a List<string> into bracketed text
 * such as "[1 ,2 ,3]" for display. Every branch builds the text the same way. It inserts elements
 * from last to first just after the opening bracket, then cuts the trailing separator. Byte arrays
 * held inside an ArrayList are formatted by a recursive call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


    public class CollectionFormatter  {
        public static string ToString (object thing) {
            // Any other type, including null, matches no check and comes back as this single
            // space.
            string s=" ";
            if (thing is ArrayList) {
                ArrayList thisIsArrayList=thing as ArrayList;
                s="[]";
                // Walking backwards while always inserting at index 1 leaves the elements in their
                // original order, each followed by " ,".
                for (int i = thisIsArrayList.Count-1; i >=0; i--) {
                    if(thisIsArrayList[i] is byte[]){
                        s=s.Insert(1,ToString(thisIsArrayList[i])+" ,");
                    }else{
                        s=s.Insert(1,thisIsArrayList[i].ToString()+" ,");
                    }
                }
                if(s.Length!=2){
                    // For [1,2] the text is "[1 ,2 ,]", and removing the two characters before the
                    // closing bracket gives "[1 ,2]". An empty collection stays "[]" and is not
                    // touched.
                    s=s.Remove(s.Length-3,2);
                }
            } 
            if(thing is byte[]){
                byte[] array= thing as byte[];
                s="[]";
                for (int i = array.Length-1; i >=0; i--) {
                    s=s.Insert(1,array[i].ToString()+" ,");   
                }
                if(s.Length!=2){
                    s=s.Remove(s.Length-3,2);
                }
            }
            if(thing is float[]){
                float[] array= thing as float[];
                s="[]";
                for (int i = array.Length-1; i >=0; i--) {
                    s=s.Insert(1,array[i].ToString()+" ,");   
                }
                if(s.Length!=2){
                    s=s.Remove(s.Length-3,2);
                }
            }
            if(thing is int[]){
                int[] array= thing as int[];
                s="[]";
                for (int i = array.Length-1; i >=0; i--) {
                    s=s.Insert(1,array[i].ToString()+" ,");   
                }
                if(s.Length!=2){
                    s=s.Remove(s.Length-3,2);
                }
            }
            if(thing is string[]){
                string[] array= thing as string[];
                s="[]";
                for (int i = array.Length-1; i >=0; i--) {
                    s=s.Insert(1,array[i].ToString()+" ,");   
                }
                if(s.Length!=2){
                    s=s.Remove(s.Length-3,2);
                }
            }
            if (thing is List<string>) {
                List<string> thisIsList = thing as List<string>;
                s="[]";
                for (int i = thisIsList.Count - 1; i >= 0; i--) {
                    s=s.Insert(1,thisIsList[i].ToString()+" ,");
                }
                if(s.Length!=2){
                    s = s.Remove(s.Length - 3, 2);
                }
                else {
                    // Only the List<string> branch turns an empty result into "[empty]"; the other
                    // branches return "[]".
                    s = "[empty]";
                }
            }
            
            return s;
        }

    }
