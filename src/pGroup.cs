/*
 * Holds one spawned set of items and manages its lifetime. A group with no parent at Start counts
 * as placed directly in a scene for testing. On the first physics step after pGen exists, it hands
 * itself to pGen as the debug group and deactivates, and items inside it skip their own setup. Any
 * other group destroys itself once it has no children left. When awakeGroupLen is set, it wakes
 * its pItem children the first time its height above the head falls to that distance.
 */
using UnityEngine;

public class pGroup : MonoBehaviour
{
        public int difficulty = 1; // 1,2,3

        public int place = 3; // 3up,4down
        public float period = 8.5f;

        public float prePeriod = 0;

        public bool isDebug = false;
        public float awakeGroupLen = 0;
        
        public bool isTutorial = false;

        protected virtual void Start ()
        {
                if (!transform.parent) 
                {
                        isDebug = true;
                }
        }

        public bool isDebugGroup ()
        {
                // Repeats the Start check, so a caller that runs before this group's Start still
                // gets the right answer.
                if (!transform.parent) 
                {
                        isDebug = true;
                }
                return isDebug;
        }

        public void destroy ()
        {
                // Nested groups and pObj children are removed through their own destroy, so
                // subclass overrides such as pItem's counter still run. Destroy is deferred, so
                // the index loop sees every child.
                for (int i = 0; i < transform.childCount; i++) 
                {
                        GameObject oCh = transform.GetChild(i).gameObject;
		
                        if (oCh.GetComponent<pGroup>()) 
                        {
                                oCh.GetComponent<pGroup>().destroy();
                        }
                        else if (oCh.GetComponent<pObj>()) 
                        {
                                oCh.GetComponent<pObj>().destroy();
                        }
                        else
                        {
                                Destroy(oCh);								
                        }
                }

                Destroy(gameObject);
        }

        void FixedUpdate ()
        {
                if (isDebug) 
                {
                        if (pGen.GEN) 
                        {
                                isDebug = false;

                                pGen.GEN.setDebugGroup(this);
                                
                                gameObject.SetActive(false);
                        }

                        return ;
                }

                // Items remove themselves once off-screen, so an emptied group then cleans itself
                // up.
                if (transform.childCount == 0) 
                {
                        destroy();
                }
                else 
                {
                        // awake
                        if (awakeGroupLen != 0 && pHead.HEAD) 
                        {
                                // Example: group y 10, head y 4 and awakeGroupLen 6 give len 6,
                                // which wakes the group.
                                float len = transform.position.y - pHead.HEAD.transform.position.y;
					
                                if (len <= awakeGroupLen) 
                                {
                                        awakeGroup();
                                }	
                        }
                }
        }

        void awakeGroup ()
        {
                // Zeroing the distance makes the wake happen only once.
                awakeGroupLen = 0;

                for (int i = 0; i < transform.childCount; i++) 
                {
                        GameObject oCh = transform.GetChild(i).gameObject;
		
                        if (oCh.GetComponent<pItem>()) 
                        {
                                // Only direct children are woken; pItems nested deeper are not
                                // reached.
                                oCh.GetComponent<pItem>().awake(null);
                        }
                }
        }
}
