/*
 * Moves a character to a SquadMovementToken's center, then walks it toward a random point inside
 * the token's circle. WasAtPosition turns true once the character comes within 0.2 units of the
 * center, and nothing here resets it. The point inside the circle is picked once while
 * hasCurrentPoint is set, and QuitImpl clears that flag.
 */
using UnityEngine;

public class SquadMovementHandler : AbstractTargetHandler<SquadMovementToken>
{
    private Vector3 currentPointInsideCircle;

    private bool hasCurrentPoint;

    private bool wasAtPosition;

    protected override bool IsValidTargetImpl(SquadMovementToken target)
    {
        return target.IsValidForCharacter(this.CharacterResponsibleFor);
    }

    protected override float GetPriorityImpl(SquadMovementToken target)
    {
        float dist = Vector2.Distance(this.CharacterResponsibleFor.Position, target.Position);

        // Until the character first reaches the center the handler takes top priority. After that,
        // priority is the inverse of nearnessScore.
        if (!this.WasAtPosition)
        {
            return float.MaxValue;
        }
        return 1/this.nearnessScore(target);
    }

    public bool WasAtPosition { get => this.wasAtPosition; set => this.wasAtPosition = value; }

    protected override void HandleImpl(SquadMovementToken target)
    {
        this.CharacterResponsibleFor.IsRunning = true;

        // Distance to center is small enough
        if (Vector2.Distance(target.Position, this.CharacterResponsibleFor.Position) < 0.2f)
        {
            this.WasAtPosition = true;
        }

        if (!this.hasCurrentPoint && this.wasAtPosition)
        {
            // The point lies within 75% of the radius, so a radius of 4 gives at most 3 units from
            // the center. It is then snapped to the nearest pathfinding position.
            this.currentPointInsideCircle = target.Position + (Vector3)(target.Radius * 0.75f * Random.insideUnitCircle);
            this.currentPointInsideCircle = PathfindingHelper.ClosestPosition(this.currentPointInsideCircle);
            this.hasCurrentPoint = true;
        }

        // Move to center of squad circle and then control the movement in the circle to allow for smooth transition 
        // into encounters with enemies
        if (!this.wasAtPosition)
        {
            this.CharacterResponsibleFor.MoveTowards(target.Position);
        }
        else
        {
            this.CharacterResponsibleFor.MoveTowards(this.currentPointInsideCircle);
        }
    }

    protected override void QuitImpl(SquadMovementToken target)
    {
        base.QuitImpl(target);
        this.hasCurrentPoint = false;
    }
}
