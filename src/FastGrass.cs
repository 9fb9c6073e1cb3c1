/*
 * Scatters grass sprites at fixed points using a legacy particle emitter. Start sets the emitter's
 * rate to packedGrassCount and emits that many particles. On the first Update, it reads them back,
 * gives each a random size, places it from the three position lists and writes the array back.
 * After that nothing changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FastGrass : MonoBehaviour {
    public float m_GrassSize = 0.5f;
    public Material[] myMaterial;
    public bool m_UseLocalPosition;
    /// <summary>
    /// The three position lists must each hold at least one entry per emitted particle, because
    /// they are read by particle index.
    /// </summary>
    public int packedGrassCount;
    private bool halfMe;
	
	public const int MAX_GRASS = 5000;
    private int _currentGrassCount;
    private bool _canInitialise = false;
    private ParticleEmitter _emitter;
    private ParticleRenderer _renderer;
    private Particle[] _particles;

	
	public List<float> xPositions = new List<float>();
	public List<float> yPositions = new List<float>();
	public List<float> zPositions = new List<float>();
	private float xPos;
	private float yPos;
	private float zPos;

	
    void Start() {
        _emitter = GetComponent<ParticleEmitter>();
        _renderer = GetComponent<ParticleRenderer>();
        _particles = particleEmitter.particles;
		_currentGrassCount = packedGrassCount;
		if(halfMe) {
			_currentGrassCount /= 2;
		}
			
		
		_emitter.maxEmission = _currentGrassCount;
		_emitter.minEmission = _currentGrassCount;
        _emitter.enabled = true;
        _emitter.Emit(_currentGrassCount);
		_renderer.enabled = true;
		
		// This makes the next Update perform the one-time placement.
		_canInitialise = true;
		
    }
	
	void Update() {
		if(_canInitialise) {
			_canInitialise = false;
			_particles = particleEmitter.particles;
			
			for(int i = 0; i < _particles.Length; i++) {
				int x;
				
				x = i;
				if(halfMe) {
					x *= 2;
				}
				
				xPos = xPositions[x];
				yPos = yPositions[x];
				zPos = zPositions[x];
				
				// Size is random between m_GrassSize and 1.5 times that. For example, 0.5 gives a
				// size from 0.5 to 0.75.
				float size = m_GrassSize + UnityEngine.Random.value * m_GrassSize * 0.5f;
				_particles[i].size = size;
				// Raising y by half the size puts each sprite's bottom at the stored height.
				_particles[i].position = new Vector3(xPos, yPos + (size*0.5f), zPos);
				// Only the object's position is added; its rotation and scale are ignored.
				if(m_UseLocalPosition) {
					_particles[i].position += transform.position;
				}
			}
			
			
			// The placements are applied by assigning the edited array back to the emitter.
			_emitter.particles = _particles;
			
			
		}
	}
}
