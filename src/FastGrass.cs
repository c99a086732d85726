/*
 * Draws a patch of grass as particles from a legacy ParticleEmitter. Start emits packedGrassCount
 * particles, or half that when halfMe is set. The next Update places each particle from the stored
 * x, y and z lists, sizes it and gives every particle the same UV tile rectangle. From then on,
 * FixedUpdate shows the renderer only while the player controller object is within 100 units, and
 * only once the controller reports it is ready. _canInitialise links Start to that one-time
 * placement in Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class FastGrass : MonoBehaviour
{
    public bool noRandom;
    public float offsetX;
    public float offsetY;

    public float sizeX = 0.5f;
    public float sizeY = 0.5f;
    public float m_GrassSize = 0.5f;
    public const int MAX_GRASS = 5000;
    public Material[] myMaterial;
    public bool m_UseLocalPosition;
    /// <summary>
    /// Parallel lists indexed together; they must hold at least the emitted count, or twice it when
    /// halving.
    /// </summary>
    public List<float> xPositions = new List<float>();
    public List<float> yPositions = new List<float>();
    public List<float> zPositions = new List<float>();
    public int packedGrassCount;
    private bool halfMe;
    private int _currentGrassCount = 0;
    private bool _canInitialise = false;
    private ParticleEmitter _emitter;
    private ParticleRenderer _renderer;
    private Particle[] _particles;
    private float xPos;
    private float yPos;
    private float zPos;

    void Start()
    {
        _emitter = GetComponent<ParticleEmitter>();
        _renderer = GetComponent<ParticleRenderer>();
        _particles = GetComponent<ParticleEmitter>().particles;
        _currentGrassCount = packedGrassCount;
        if (halfMe == true)
        {
            // Integer division, e.g. 1001 packed particles become 500.
            _currentGrassCount /= 2;
        }
        _emitter.maxEmission = _currentGrassCount;
        _emitter.minEmission = _currentGrassCount;

        _emitter.enabled = true;

        _emitter.Emit(_currentGrassCount);
        _renderer.enabled = true;
        _canInitialise = true;
    }

    private bool lastClose = false;
    void FixedUpdate()
    {
        if (Motorcycle_Controller.self != null)
        {
            if (Motorcycle_Controller.goodToGo)
            {
                // A squared distance of 10000 means 100 units; comparing squares avoids a square
                // root.
                float showDistanceSqr = 10000f;
                bool enableIt = false;
                float checkDist = ((Motorcycle_Controller.self.transform.position - transform.position).sqrMagnitude);
                if (checkDist < showDistanceSqr)
                {
                    enableIt = true;
                }
                else
                {
                    enableIt = false;
                }
                if (_renderer.enabled != enableIt)
                {
                    _renderer.enabled = enableIt;
                }
                // After placement has run, this re-applies the UV tiles if the renderer has none.
                if ((enableIt == true) && (_canInitialise == false))
                {
                    if (_renderer.uvTiles.Length <= 0)
                    {
                        updateOffsets();
                    }
                }
            }
        }
    }

    void Reset()
    {
        // The editor calls Reset before Start has read the particles.
        if (_particles != null)
        {
            updateOffsets();
        }
    }

    void updateOffsets()
    {
        // One identical Rect per particle, so every blade uses the same texture region.
        Rect[] rects = new Rect[_particles.Length];
        for (int x = 0; x < _particles.Length; x++)
        {
            rects[x] = new Rect(offsetX, offsetY, sizeX, sizeY);
        }
        _renderer.uvTiles = rects;
    }

    void Update()
    {
        if (_canInitialise == true)
        {
            _canInitialise = false;
            _particles = GetComponent<ParticleEmitter>().particles;
            for (int x = 0; x < _particles.Length; x++)
            {
                int y = x;
                if (halfMe)
                {
                    // When halving, each particle takes every other stored position so the patch
                    // keeps its extent, e.g. particle 3 uses entry 6.
                    y *= 2;
                }
                xPos = xPositions[y];
                yPos = yPositions[y];
                zPos = zPositions[y];
                // Size is random between m_GrassSize and 1.5 times it, and the particle is lifted
                // by half its size. For example, 0.5 gives sizes from 0.5 to 0.75 and a lift from
                // 0.25 to 0.375. noRandom fixes the size at 0.75 with no lift.
                float localGrassSize = (m_GrassSize + Random.value * m_GrassSize * 0.5f);
                float localY = (localGrassSize * 0.5f);
                if (noRandom)
                {
                    localGrassSize = (m_GrassSize + (m_GrassSize * 0.5f));
                    localY = 0f;
                }
                _particles[x].size = localGrassSize;
                _particles[x].position = new Vector3(xPos, yPos + localY, zPos);
                if (m_UseLocalPosition)
                {
                    // Only the object's world position is added; its rotation and scale are not
                    // applied.
                    _particles[x].position += transform.position;
                }
            }
            updateOffsets();
            // The particles property returns a copy, so the edited array must be written back to
            // take effect.
            _emitter.particles = _particles;
        }
    }
}
