/*
 * Builds and moves a grid of invaders parented to this object. In the horizontal layout the grid
 * marches sideways and steps down at each edge; in the vertical layout it marches up and down and
 * steps left. The layout follows the Player's isHorizontal flag, read in Awake and again every
 * Update, and falls back to horizontal when there is no Player. Each SpawnInvaders call adds rows
 * times columns to amountSpawned, and each invader's killed event raises amountKilled; together
 * these set the movement speed and the missile odds.
 */
using UnityEngine;

public class Invaders : MonoBehaviour
{
    public Invader[] prefabs;
    public AnimationCurve speed;
    public Projectile missilePrefab;

    public int rows = 5;
    public int columns = 11;
    public int amountKilled { get; private set; }
    public int amountSpawned;
    /// <summary>
    /// Counts only the current rows and columns, not the running total across waves; amountSpawned
    /// holds that total.
    /// </summary>
    public int totalInvaders => this.rows * this.columns;
    public int amountAlive => this.amountSpawned - this.amountKilled;
    /// <summary>
    /// Returns 1 before anything has spawned. For example, 3 killed out of 12 spawned gives 0.25,
    /// the point at which the speed curve is sampled.
    /// </summary>
    public float percentKilled => amountSpawned > 0 ? (float)this.amountKilled / this.amountSpawned : 1.0f;
    public float spacing = 2.0f;
    public float vertical_spacing = 3.0f;
    public float missileAttackRate = 1.0f;
    
    public Vector3 _direction = Vector3.right;
    private Vector3 _startingPosition;
    public bool isHorizontal = false;

    private void Awake() {
        _startingPosition = transform.position;
        GameObject player = GameObject.Find("Player");
        if (player != null) {
            isHorizontal = player.GetComponent<Player>().isHorizontal;    
        } else {
            isHorizontal = true;
        }

    }

    public void SpawnInvaders()
    {
        if (isHorizontal) {
            transform.position = _startingPosition;
            // Each row instantiates prefabs[row], so prefabs must hold at least rows entries.
            for (int row = 0; row < this.rows; row++)
            {
                // Centering assumes a 2-unit gap. With 11 columns and spacing 2, width is 20 and x
                // runs from -10 to 10; with 5 rows, y takes the values 4, 6, 8, 10 and 12.
                var width = 2f * (this.columns - 1);
                var height = 2f * (this.rows - 1);

                Vector3 centerOffset = new Vector3(-width / 2, height / 2, 0);
                Vector3 rowPosition = new Vector3(centerOffset.x, centerOffset.y + (row * 2f), 0.0f);

                for (int col = 0; col < this.columns; col++)
                {
                    Invader invader = Instantiate(this.prefabs[row], this.transform);
                    invader.killed += InvaderKilled;
                    Vector3 position = rowPosition;
                    position.x += col * this.spacing;
                    invader.transform.localPosition = position;
                }
            }
    } else {
        // The vertical layout starts moving upward, with the parent placed at (2, 0). Example with
        // 2 rows, 4 columns and vertical_spacing 3: x is -2 and 0, and y is 2.5, 5.5, 8.5 and
        // 11.5.
        _direction = Vector3.up;
        transform.position = new Vector3(2, 0, 0);
        for (int col = 0; col < this.columns; col++) 
                {
            var width = 2f * (this.rows - 1);
            var height = this.vertical_spacing * (this.columns - 1);

            Vector3 centerOffset = new Vector3(-1 - width / 2, 7f - height / 2, 0);
            Vector3 columnPosition = new Vector3(centerOffset.x, centerOffset.y + (col * this.vertical_spacing), 0.0f);

                for (int row = 0; row < this.rows; row++)
                    {
                    Invader invader = Instantiate(this.prefabs[row], this.transform);
                    invader.transform.Rotate(0, 0, 270f);
                    invader.killed += InvaderKilled;
                    Vector3 position = columnPosition;
                    position.x += row * 2;
                    invader.transform.localPosition = position;
                    }
        }
    }
        this.amountSpawned += this.totalInvaders;
    }

    private void Start()
    {
        // First volley comes after missileAttackRate seconds, then one call every
        // missileAttackRate seconds; changing the field afterwards does not change this schedule.
        InvokeRepeating(nameof(MissileAttack), this.missileAttackRate, this.missileAttackRate);
    }

    private void Update()
    {
        GameObject player = GameObject.Find("Player");
        if (player != null) {
            isHorizontal = player.GetComponent<Player>().isHorizontal;
        } else {
            isHorizontal = true;
        }
        if (isHorizontal) {
            this.transform.position += _direction * this.speed.Evaluate(this.percentKilled) * Time.deltaTime;

        foreach (Transform invader in this.transform)
        {
                // Skip any invaders that are inactive
                if (!invader.gameObject.activeInHierarchy)
                {
                    continue;
                }
                // After AdvanceRow flips _direction, later invaders at the same edge no longer
                // pass this test, so a single edge contact turns the grid only once.
                if (_direction == Vector3.right && invader.position.x >= 8.3f)
                {
                    AdvanceRow();
                }
                else if (_direction == Vector3.left && invader.position.x <= -8)
                {
                    AdvanceRow();
                }
            }
        } else {
            this.transform.position += _direction * this.speed.Evaluate(this.percentKilled) * Time.deltaTime;

            foreach (Transform invader in this.transform)
            {
                // Skip any invaders that are inactive
                if (!invader.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (_direction == Vector3.up && invader.position.y >= 13f)
                {
                    AdvanceRow();
                }
                else if (_direction == Vector3.down && invader.position.y <= 1f )
                {
                    AdvanceRow();
                }
            }
        }
    }

    private void AdvanceRow()
    {
        if (isHorizontal) {
            // Reverses travel and moves the whole grid one unit down; the vertical branch instead
            // moves it one unit left.
            _direction.x *= -1f;
            Vector3 position = transform.position;
            position.y -= 1f;
            transform.position = position;
        } else
        {
            _direction.y *= -1f;
            Vector3 position = transform.position;
            position.x -= 1f;
            transform.position = position;

        }
    }

    private void MissileAttack()
    {
        foreach (Transform invader in this.transform)
        {
            if (!invader.gameObject.activeInHierarchy) {
                continue;
            }
            // Active invaders are checked in order, each with a 1-in-amountAlive chance, and the
            // first success fires and breaks out, so each call launches at most one missile. With
            // 4 alive, each check passes 25% of the time.
            if (Random.value < 1f / this.amountAlive)
            {
                if (isHorizontal) {
                    Instantiate(this.missilePrefab, invader.position, Quaternion.identity); 
                } else {
                    // In the vertical layout the missile is rotated and sent left; in the
                    // horizontal layout it keeps the prefab's own rotation.
                    Projectile missile = Instantiate(this.missilePrefab, invader.position, Quaternion.Euler(0, 0, 270f));
                    missile.direction = Vector3.left;
                }
                
                break;
            } 
        }
    }

    private void InvaderKilled()
    {
        this.amountKilled++;
    }
}
