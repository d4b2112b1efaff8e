/*
 * When activated, finds the first collider within 0.05 units of this trap and makes its mesh or
 * skinned mesh renderer the emission shape source of the chosen particle system.
 */
using UnityEngine;

public class PSCustomMeshTrap : Trap
{
    private bool isSkinned;
    public ParticleSystem targetSystem;
    private MeshRenderer meshRen;
    private SkinnedMeshRenderer skinnedRen;
    private Transform targetObject;

    public override void Activate()
    {
        base.Activate();
        GetTarget();

        // ShapeModule is a struct that refers back to the particle system, so assigning through
        // this local copy changes the system itself.
        ParticleSystem.ShapeModule shapeMod = targetSystem.shape;
        if(isSkinned)
        {
            shapeMod.skinnedMeshRenderer = skinnedRen;
        }
        else
        {
            shapeMod.meshRenderer = meshRen;
        }
    }

    void GetTarget()
    {
        Collider[] hits = Physics.OverlapSphere(transform.position, 0.05f);
        // With nothing in range, the target and renderers from the previous activation stay in
        // use; before any hit they are null.
        if (hits.Length == 0)
        {
            return;
        }
        targetObject = hits[0].transform;

        // A plain MeshRenderer is preferred when an object has both kinds.
        if (targetObject.GetComponent<MeshRenderer>())
        {
            meshRen = targetObject.GetComponent<MeshRenderer>();
            isSkinned = false;
        }
        else if(targetObject.GetComponent<SkinnedMeshRenderer>())
        {
            skinnedRen = targetObject.GetComponent<SkinnedMeshRenderer>();
            isSkinned = true;
        }
    }
}
