/* Stand-in for the native CollisionPlugin that src/CollisionEngine.cs calls: axis-aligned box and sphere queries over at most 200 registered boxes. */
#include <float.h>
#include <math.h>
#include <string.h>

#define MAX_OBJ_COUNT 200

typedef struct { float x, y, z; } Vector3;

/* Same layouts as CollisionEngine.FCollisionObject and CollisionEngine.FHitObject. */
typedef struct { int Index; int Proxy; } FCollisionObject;
typedef struct { int Index; float Distance; signed char Face; } FHitObject;

/* One registered box: centre, half extent and group bits, kept in the slot the managed side hands out. */
typedef struct { int used; float c[3]; float h[3]; unsigned short group; } Box;

static Box boxes[MAX_OBJ_COUNT];

static void put(float *dst, const Vector3 *v)
{
	dst[0] = v->x; dst[1] = v->y; dst[2] = v->z;
}

static int slot_of(const FCollisionObject *obj)
{
	if (obj == 0 || obj->Index < 0 || obj->Index >= MAX_OBJ_COUNT)
		return -1;
	return obj->Index;
}

static int matches(int i, short groupMask)
{
	return boxes[i].used && (boxes[i].group & (unsigned short)groupMask) != 0;
}

/* Hits are handed back nearest first. */
static void sort_hits(FHitObject *hits, int count)
{
	int i, j;
	for (i = 1; i < count; i++)
	{
		FHitObject h = hits[i];
		for (j = i - 1; j >= 0 && hits[j].Distance > h.Distance; j--)
			hits[j + 1] = hits[j];
		hits[j + 1] = h;
	}
}

void InitCollisionEngine(void)
{
	memset(boxes, 0, sizeof(boxes));
}

void FreeCollisionEngine(void)
{
	memset(boxes, 0, sizeof(boxes));
}

void CreateCollisionObject(FCollisionObject *obj, Vector3 *position, Vector3 *extent, short group)
{
	int i = slot_of(obj);
	if (i < 0)
		return;
	boxes[i].used = 1;
	put(boxes[i].c, position);
	put(boxes[i].h, extent);
	boxes[i].group = (unsigned short)group;
	obj->Proxy = i;
}

void DestroyCollisionObject(FCollisionObject *obj)
{
	int i = slot_of(obj);
	if (i >= 0)
		boxes[i].used = 0;
}

void SyncCollisionObject(FCollisionObject *obj, Vector3 *position, Vector3 *extent)
{
	int i = slot_of(obj);
	if (i < 0 || !boxes[i].used)
		return;
	put(boxes[i].c, position);
	put(boxes[i].h, extent);
}

/*
 * Moves a box of half size extent from 'from' to 'to' against every box of the mask (slab test on the boxes grown
 * by extent). Distance is how far the mover gets along the move before touching, negative when it starts inside;
 * Face is the mover's side that meets the box (+-1 x, +-2 y, +-3 z), 0 when it starts inside without moving.
 */
int SweepTest(Vector3 *from, Vector3 *to, Vector3 *extent, short groupMask, FHitObject *outHits)
{
	float f[3], d[3], e[3];
	float len;
	int i, a, count = 0;

	put(f, from);
	put(e, extent);
	d[0] = to->x - from->x; d[1] = to->y - from->y; d[2] = to->z - from->z;
	len = sqrtf(d[0] * d[0] + d[1] * d[1] + d[2] * d[2]);

	for (i = 0; i < MAX_OBJ_COUNT; i++)
	{
		float tEnter = -FLT_MAX, tExit = FLT_MAX;
		int face = 0, hit = 1;
		if (!matches(i, groupMask))
			continue;
		for (a = 0; a < 3 && hit; a++)
		{
			float lo = boxes[i].c[a] - boxes[i].h[a] - e[a] - f[a];
			float hi = boxes[i].c[a] + boxes[i].h[a] + e[a] - f[a];
			if (fabsf(d[a]) < 1e-6f)
			{
				if (lo >= 0.0f || hi <= 0.0f)
					hit = 0;
			}
			else
			{
				float t1 = lo / d[a], t2 = hi / d[a];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tEnter)
				{
					tEnter = t1;
					face = d[a] > 0.0f ? a + 1 : -(a + 1);
				}
				if (t2 < tExit)
					tExit = t2;
			}
		}
		if (!hit || tEnter >= tExit || tExit <= 0.0f || tEnter > 1.0f)
			continue;
		outHits[count].Index = i;
		outHits[count].Distance = tEnter == -FLT_MAX ? 0.0f : tEnter * len;
		outHits[count].Face = (signed char)(tEnter == -FLT_MAX ? 0 : face);
		count++;
	}
	sort_hits(outHits, count);
	return count;
}

/* Every box of the mask that overlaps the box at position with half size extent. */
int OverlapTest(Vector3 *position, Vector3 *extent, short groupMask, FHitObject *outHits)
{
	float p[3], e[3];
	int i, a, count = 0;

	put(p, position);
	put(e, extent);
	for (i = 0; i < MAX_OBJ_COUNT; i++)
	{
		int hit = 1;
		if (!matches(i, groupMask))
			continue;
		for (a = 0; a < 3; a++)
		{
			if (fabsf(boxes[i].c[a] - p[a]) >= boxes[i].h[a] + e[a])
				hit = 0;
		}
		if (!hit)
			continue;
		outHits[count].Index = i;
		outHits[count].Distance = 0.0f;
		outHits[count].Face = 0;
		count++;
	}
	return count;
}

/* Every box of the mask within radius of position; Distance is from the centre to the box, 0 inside it. */
int OverlapTestSphere(Vector3 *position, float radius, short groupMask, FHitObject *outHits)
{
	float p[3];
	int i, a, count = 0;

	put(p, position);
	for (i = 0; i < MAX_OBJ_COUNT; i++)
	{
		float dist2 = 0.0f;
		if (!matches(i, groupMask))
			continue;
		for (a = 0; a < 3; a++)
		{
			float lo = boxes[i].c[a] - boxes[i].h[a], hi = boxes[i].c[a] + boxes[i].h[a];
			float q = p[a] < lo ? lo - p[a] : (p[a] > hi ? p[a] - hi : 0.0f);
			dist2 += q * q;
		}
		if (dist2 > radius * radius)
			continue;
		outHits[count].Index = i;
		outHits[count].Distance = sqrtf(dist2);
		outHits[count].Face = 0;
		count++;
	}
	sort_hits(outHits, count);
	return count;
}
